using UnityEngine;
using PathologicalGames;

public class BulletGranadeLauncher : MonoBehaviour {


	#region variables

	public PlayerController playerController ;



	#endregion
	/// <summary>
	/// This runs on every enable, so each pooled reuse gets a fresh 3-second fuse.
	/// </summary>
	void OnEnable(){
		Invoke ("Explode", 3);
	}
	// Explode the granade after 3 seconds and make explosion
	public void Explode(){


		// Explode can be called early, so the pending timer is cleared to stop a second explosion.
		CancelInvoke("Explode");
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
		//camera shake for explosion
		CameraFollowMain.Instance.ShakeCameraExplosion();


		//The explosion collider which deals the damage
		Transform bullet = PoolManager.Pools["PathLogical"].Spawn ((Resources.Load ("MSBulletGranadeLauncherExplosion") as GameObject).transform, 
			transform.position, Quaternion.identity);
		GameObject bulletGO = bullet.gameObject;
		bulletGO.transform.position = transform.position;

		Bullet bulletScript = bulletGO.GetComponent<Bullet>();
		// The damage collider counts as a player shot and carries the thrower. The enemy trigger
		// reads the thrower's position.
		bulletScript.isEnemyShot = false;
		bulletScript.playerController = playerController;

		//despawn this Bullet
		Destroy ();
	}



	// Called by animation event at the last frame of animation desAppearance
	public void Destroy(){
		// The object is deactivated here, not despawned through the pool.
		gameObject.SetActive(false);
	}
}
