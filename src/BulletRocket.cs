using UnityEngine;
using PathologicalGames;

public class BulletRocket : MonoBehaviour {
	#region variables

	public GameObject playerGo;
	public float MissileSpeed = 20f;

	private Rigidbody2D rocketRigidbody2D;
	private float turn = 2.5f;
	private float turnIncrease;
	#endregion
	#region awake

	void Awake(){
		rocketRigidbody2D = GetComponent<Rigidbody2D> ();
	}
	#endregion

	#region start

	void Start(){
		// Start runs once per object, so this 5-second timer is armed only on the first
		// activation.
		Invoke ("Explode", 5);
	}
	#endregion

	#region fixed update

	void FixedUpdate(){
		if(playerGo!= null){

			//This controls the rotation of the rocket
			Quaternion targetRotation = Quaternion.LookRotation (transform.position - playerGo.transform.position, Vector3.forward);
			targetRotation.x = 0.0f;
			targetRotation.y = 0.0f;
			transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * turn);

			//This controls the velocity of the rocket so that it maintains moving
			rocketRigidbody2D.velocity = transform.up * MissileSpeed;

			// The turn rate keeps speeding up until it reaches 40. With a 0.02 s step, turnIncrease
			// grows by 0.02 each step, so turn rises by 0.02, then 0.04, then 0.06.
			if(turn < 40){
				turnIncrease += Time.deltaTime * Time.deltaTime *50;
				turn += turnIncrease;
			}
		}
	}

	#endregion
	#region explode

	// called to create an explosion which deals the damage
	void Explode(){
		//cancels the invoke, so that the gameobject can be destroyed
		CancelInvoke("Explode");

		//plays explosion sound
		AudioManager.Instance.Explosion();

		//Explosion
		PoolManager.Pools["PathLogical"].Spawn ((Resources.Load ("MSExplosion") as GameObject).transform, transform.position, Quaternion.identity);

		//Explosion point light
		if (SettingsManager.Instance.ExplosionLight == 1) { 
			PoolManager.Pools ["PathLogical"].Spawn ((Resources.Load ("GeneralExplosionPointLight") as GameObject).transform,
				transform.position, Quaternion.identity);
		}
		//Explosion Particle System
		PoolManager.Pools["PathLogical"].Spawn ((Resources.Load ("GeneralExplosionParticleSystem") as GameObject).transform, 
			transform.position, Quaternion.identity);

		//despawn this Bullet
		Destroy ();
	}

	#endregion
	#region destroy

//	Called by animation event
	public void Destroy(){
		gameObject.SetActive(false);
	}
	#endregion
}
