/*
 * Base class for side-view enemies; it caches the Animator and EnemyHealth in Awake. On the master
 * client, Update counts down the hit cooldown and linecasts for ground. Player machine-gun bullets
 * and explosions arrive through the 2D trigger, pass through HitEnemy's double-damage roll, and
 * end in the subclass's Hit, which sets hited and hitTime for Update to clear.
 */
using UnityEngine;

public abstract class EnemyMainXT : Photon.MonoBehaviour {
	
	[HideInInspector]		
	public bool isDead;
	[HideInInspector]	
	public bool spottedPlayer;
	[HideInInspector]	
	public bool hited;
	[HideInInspector]	
	public float hitTime = 0.1f;
	[HideInInspector]	
	public float hitTimeReset = 0.1f;
	
    //nao remover
	[HideInInspector]	
	public bool facingRight = true;
	
	[HideInInspector]	
	public Animator animator;
	
	[HideInInspector]	
	public bool isFirstApparition;
	[HideInInspector]
	public bool playBossFight;
	
	[HideInInspector]	
	public EnemyHealth enemyHealth;
	
	public Transform groundCheck;
	[HideInInspector]	
	public bool isGrounded;
	
	public SpriteRenderer dialogImage;
	
	void Awake ()
	{
		animator = GetComponent<Animator> ();
		enemyHealth = GetComponent<EnemyHealth> ();
	}

	void Update ()
	{		
		if (!PhotonNetwork.isMasterClient) {
			return;
		}
		hitTime -= Time.deltaTime;
		// With hitTimeReset at 0.1, a hit sets hitTime to 0.1, and blows within the next 0.1 s are
		// dropped. Non-master clients return early and never clear hited here.
		if (hited && hitTime <= 0) {
			hited = false;
		}

		// The line runs from 1.6 units above the pivot down to groundCheck and tests only the
		// Ground layer.
		isGrounded =
			Physics2D.Linecast (new Vector2 (transform.position.x, transform.position.y + 1.6f), groundCheck.position,
			                    1 << LayerMask.NameToLayer ("Ground"));
	}

	void OnTriggerEnter2D (Collider2D coll)
	{
		if (coll.gameObject.CompareTag ("Bullet") && !isDead) {
			Bullet bullet = coll.gameObject.GetComponent<Bullet> ();	
			if (!bullet.isEnemyShot) {
				switch (bullet.weaponTypePlatform) {
					
				case PlayerWeaponMain.WeaponType.XTPickupWeaponMachineGun: 
					bullet.Destroy ();
					HitEnemy (bullet.damage, bullet.facingRight);
					break;
				}
			}
		}
		if (coll.gameObject.CompareTag ("Explosion")) {
			// Explosions always deal a fixed 6 with facingRight set to true.
			HitEnemy (6, true);
		}
	}
	
	public void HitEnemy (int damage, bool facingRight)
	{
		int damageTotal = damage;
		if (PickupItemManager.Instance.doubleDamage) {
			// Range(0, 100) gives 0 to 99, so values below 30 are a 30% chance. For example, 3
			// damage becomes 6.
			if (Random.Range (0, 100) < 30) {
				damageTotal *= 2;
				Hit (damageTotal, facingRight);
			} else {
				Hit (damageTotal, facingRight);
			}
		} else {
			Hit (damageTotal, facingRight);
		}
	}
	
	public void KnockBackReverse (float angle, int force)
	{
		// An angle of 0 means no push. Any other angle rotates Vector3.right about z; for example,
		// 90 gives (0, 1, 0), which pushes straight up.
		if (angle != 0) {
			Vector3 direction = Quaternion.AngleAxis (angle, Vector3.forward) * Vector3.right;
			gameObject.GetComponent<Rigidbody2D> ().AddForce (direction * force);			
		}
	}
	
	public bool IsVisible ()
	{
		return GetComponent<Renderer> ().IsVisibleFrom (Camera.main);
	}

	public abstract void Hit (int damage, bool facingRight);

	public void KnockBackReverse (bool facingRight, int force)
	{
		Vector3 direction;
		if (facingRight) {
			// A zero-degree rotation leaves the vector unchanged, so the push is plainly right or
			// left.
			direction = Quaternion.AngleAxis (0, Vector3.forward) * Vector3.right;
		} else {
			direction = Quaternion.AngleAxis (0, Vector3.forward) * -Vector3.right;
		}
		gameObject.GetComponent<Rigidbody2D> ().AddForce (direction * force);
	}

	public abstract void Dead (bool facingRight);
}
