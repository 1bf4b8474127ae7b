using UnityEngine;

/// <summary>
/// A weapon on the ground, dropped by an enemy or a dead player or placed by the map. A player who
/// touches it picks up weaponType with ammoAmount (the top-down gun, or the XT gun) and the pickup
/// goes away.
/// </summary>
public class PickupWeapon : MonoBehaviour {

	public PlayerWeaponMain.WeaponType weaponType = PlayerWeaponMain.WeaponType.MSPickupWeaponRevolver;
	public int ammoAmount = 20;

	private bool wasPickedUp;

	void OnTriggerEnter2D (Collider2D coll)
	{
		if (coll.gameObject.CompareTag ("Player") && !wasPickedUp) {
			PlayerController playerController = coll.GetComponentInParent<PlayerController> ();

			if (playerController == null) {
				return;
			}

			if (playerController.playerWeapon != null) {
				wasPickedUp = true;
				playerController.playerWeapon.PickupWeapon (weaponType, ammoAmount, 1, 1);
				DestroyPickup ();
			} else if (playerController.playerWeaponPlatform != null) {
				wasPickedUp = true;
				playerController.playerWeaponPlatform.PickupWeapon (weaponType, ammoAmount, true);
				DestroyPickup ();
			}
		}
	}

	/// <summary>
	/// Throws the pickup along angle, the way the enemies' own KnockBackReversi pushes them.
	/// </summary>
	public void KnockBackReversi (GameObject pickupWeaponGO, float angle, int force)
	{
		Vector3 direction = Quaternion.AngleAxis (angle, Vector3.forward) * Vector3.right;
		pickupWeaponGO.GetComponent<Rigidbody2D> ().AddForce (direction * force);
	}

	void DestroyPickup ()
	{
		if (PhotonNetwork.offlineMode) {
			Destroy (gameObject);
		} else if (PhotonNetwork.isMasterClient) {
			PhotonNetwork.Destroy (gameObject);
		}
	}
}
