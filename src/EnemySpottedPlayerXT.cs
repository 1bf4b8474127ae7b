using UnityEngine;

/// <summary>
/// Looks straight ahead of the enemy, on the side it faces, for a player in clear sight.
/// </summary>
public class EnemySpottedPlayerXT : Photon.MonoBehaviour {

	[HideInInspector]
	public bool spottedPlayer;

	/// <summary>
	/// How far ahead the enemy sees.
	/// </summary>
	public float sightDistance = 8f;

	/// <summary>
	/// The layers that can block the view, as EnemyMainTD uses them; the enemy layers are left
	/// out so that the enemy's own collider does not block it.
	/// </summary>
	private int mask = -646657;

	private EnemyMainXT enemyMainXT;

	void Start ()
	{
		enemyMainXT = GetComponent<EnemyMainXT> ();
	}

	void Update ()
	{
		if (PhotonNetwork.isMasterClient) {
			spottedPlayer = false;
			if (!enemyMainXT.isDead) {
				// The line runs at the height the enemy shoots from, toward the side it faces.
				Vector2 start = new Vector2 (transform.position.x, transform.position.y + 0.3f);
				Vector2 end;
				if (enemyMainXT.facingRight) {
					end = new Vector2 (start.x + sightDistance, start.y);
				} else {
					end = new Vector2 (start.x - sightDistance, start.y);
				}
				RaycastHit2D hit = Physics2D.Linecast (start, end, mask);
				// Sight counts only when the first collider hit belongs to a player.
				if (hit) {
					if (hit.collider.gameObject.tag.Equals ("Player") || hit.collider.gameObject.tag.Equals ("PlayerCollider")) {
						spottedPlayer = true;
					}
				}
			}
		}
	}
}
