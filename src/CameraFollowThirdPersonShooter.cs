/*
 * Moves a camera each frame toward the local player, pulled part way toward the player's crosshair
 * when there is one, with its base height held at 0. ShakeCameraBullet sets a flag, a duration and
 * an amount that Update uses to jitter the camera until each timer runs out.
 */
using UnityEngine;
using InControl;

public class CameraFollowThirdPersonShooter : CameraFollowMain {

	#region update
	// Update is called once per frame
	void Update () {
		// Until a player is bound, each frame looks for the Player-tagged object whose hashCode
		// matches the GameManager's.
		if(playerController == null){
			GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
			for(int i = 0; i < players.Length; i++){
					if(players[i].GetComponent<PlayerController>().hashCode == GameManager.Instance.hashCode){
					playerController = players[i].GetComponent<PlayerController>();
				}
			}
		} else {
			// With a crosshair the target is the player plus the player-to-crosshair offset
			// divided by amount: player x 0 and crosshair x 6 give 2 on keyboard and mouse, or
			// 1.25 with a device.
			if (playerController.playerCrosshair != null) {

				//if keyboard / mouse is playing divide by 3
				if (playerController.playerActions.Device == null) {
					amount = 3;
				} else { //if controller is playing, divid by  4.8 to get a better visiblity
					amount = 4.8f;
				}
				//Camera Position update, influenced by crosshair position
				newPositionThree.x = Mathf.SmoothDamp (
					transform.position.x, 
					(playerController.playerCrosshair.transform.position.x - playerController.transform.position.x) / amount + playerController.transform.position.x,
					ref velocity.x,
					smooth);
				newPositionThree.y = Mathf.SmoothDamp (
					transform.position.y,
					(playerController.playerCrosshair.transform.position.y - playerController.transform.position.y) / amount + playerController.transform.position.y,
					ref velocity.y,
					smooth);
				newPositionThree.z = Mathf.SmoothDamp (
					transform.position.z,
					playerController.transform.position.z,
					ref velocity.z,
					smooth);
			} else {
				newPositionThree.x = Mathf.SmoothDamp (
					transform.position.x, 
					playerController.transform.position.x,
					ref velocity.x,
					smooth);
				newPositionThree.y = Mathf.SmoothDamp (
					transform.position.y,
					playerController.transform.position.y ,
					ref velocity.y,
					smooth );
				newPositionThree.z = Mathf.SmoothDamp (
					transform.position.z,
					playerController.transform.position.z,
					ref velocity.z,
					smooth);
			}
		}


		// This target's y is 0, so the smoothed y in newPositionThree does not reach the camera
		// here; no clamp bounds apply.
		Vector3 thirdPersonPosition = new Vector3 (newPositionThree.x, 0, newPositionThree.z);
		// Slerp clamps Time.time to 1, so after the first second the camera is placed on this
		// target each frame.
		transform.position = Vector3.Slerp (transform.position, thirdPersonPosition, Time.time);


		//Camera shake can be activated when player gets shoot in BErs 2DDD e.t.c., etc 
		
		Vector3 camPosition = Camera.main.transform.position;
		if (shakeBullet || shakeExplosion || shakeSpawn) { 
			// During a shake, x and y are offset by up to shakeAmount from the main camera and
			// depth is fixed at -100.
			Vector3 shakePos = new Vector3(camPosition.x + Random.insideUnitSphere.x * shakeAmount,
				camPosition.y + Random.insideUnitSphere.y * shakeAmount, -100);
			transform.localPosition = shakePos;
		}
		
		
		//Shake camera after bullet hits for certain amount of time
		shakeBulletTime -= Time.deltaTime;
		if (shakeBullet && shakeBulletTime <= 0) {
			shakeBullet = false;
		}
		
		shakeExplosionTime -= Time.deltaTime;
		if (shakeExplosion && shakeExplosionTime <= 0) {
			shakeExplosion = false;
		}
		
		shakeSpawnTime -= Time.deltaTime;
		if (shakeSpawn && shakeSpawnTime <= 0) {
			shakeSpawn = false;
		}
	}
	#endregion
	#region shake camera

	//Shake camera when player deals bullet damage
	public override void ShakeCameraBullet(ShakeAmountType shakeAmountType){
		//takes precedence over ShakeCameraBullet
		if (shakeExplosion == false ) {
			shakeBullet = true;

			// Only revolver, machine gun and bazooka set time and amount; with a CameraShake of
			// 100 the bazooka amount is 0.2, and other types keep the earlier values.
			switch (shakeAmountType) {
			case ShakeAmountType.ShakeAmountBulletRevolver:
				shakeBulletTime = 0.15f;
				shakeAmount = 0.15f * SettingsManager.Instance.CameraShake*0.01f;
				break;
			case ShakeAmountType.ShakeAmountBulletMachineGun:
				shakeBulletTime = 0.15f;
				shakeAmount = 0.08f * SettingsManager.Instance.CameraShake*0.01f;
				break;
			case ShakeAmountType.ShakeAmountBulletBazooka:
				shakeBulletTime = 0.15f;
				shakeAmount = 0.2f * SettingsManager.Instance.CameraShake*0.01f;
				break;
			}
		}
	}
	#endregion
}
