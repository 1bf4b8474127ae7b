using UnityEngine;
using PathologicalGames;

public class Bullet : MonoBehaviour {

	/// <summary>
	/// Any value of 0 or below is stored as 1, so setting -5 gives 1. Code that writes the damage
	/// field directly skips this floor.
	/// </summary>
	public int Damage {
		get{ return damage;}
		set{ if(value <= 0){
				damage = 1;
			} else {
			damage = value;
			}
		}
	}
	#region variables

	[HideInInspector]public  Transform weaponHead;//For MS only
	public KilledByManager.KilledBy killedBy;//determines which enemy killed me, for example flying enemy

	[HideInInspector]public bool facingRight = true;// For BE, MS only
	public bool isEnemyShot;
	public bool followweaponHead; //For MS only
	[HideInInspector]public PlayerController playerController ;// For MS only
	public int damage = 1; //damage the bullet makes
	public GameObject spotlightGO;//For MS only
	public PlayerWeaponMain.WeaponType weaponType;//For MS only
	public PlayerWeaponMain.WeaponType weaponTypePlatform;//for debug reasons used in Platssim prefab
	public float speedBulletVelocity = 10f;//The speed at which the Bullet moves

	public Rigidbody					rigidBody;// Used for 3D projectiles only
	public Rigidbody2D					rigidBody2D;//Only used for 2D, 2D Platform enemy, 2D BE, 2D MS, 2D Platssim
	#endregion
	#region start

	void Start(){
		if(spotlightGO != null){
			spotlightGO.SetActive(false);
		}
	}
	#endregion

	#region update
	void Update(){
		// weaponHead must be assigned whenever followweaponHead is on. The bullet is pinned to it
		// every frame.
		if (followweaponHead) {
			transform.position = weaponHead.position;
		}
	}
	#endregion
	#region set velocity
	//Sets bullet moving, only works in 2D
	public void SetVelocity(float angle, float speedBulletVelocityIncrease) {

		// The angle is in degrees, turned around Z from +X. For example, 90 gives (0,1,0) and 180
		// gives (-1,0,0).
		Vector3 direction = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;

		// The extra speed is added to the base speed, so 10 + 5 moves the bullet at 15 units per
		// second.
		rigidBody2D.velocity = (direction * (speedBulletVelocity +speedBulletVelocityIncrease));
	}
	//Sets bullet moving, only works in 2D

	public void SetVelocity(float angle) {
	Vector3 direction = Quaternion.AngleAxis (angle, Vector3.forward) * Vector3.right;

		rigidBody2D.velocity = (direction * speedBulletVelocity);
	}
	#endregion
	#region set velocity 3D
	public void SetVelocity3D(float angle){
		// One AddForce in the default force mode, so the speed reached depends on the rigidbody's
		// mass.
		rigidBody.AddForce(transform.forward * speedBulletVelocity);
	}
	#endregion

	#region set velocity FPS
	public void SetVelocityFPS(){
		rigidBody.AddForce(transform.forward * speedBulletVelocity);
	}
	#endregion

	#region set destroy
	public void Destroy(){
		// An inactive bullet is not handed back to the pool, so a second call does nothing.
		if (gameObject.activeInHierarchy == false) {
			return;
		}
		PoolManager.Pools["PathLogical"].Despawn (transform);
	}
	#endregion
}
