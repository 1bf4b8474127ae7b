/*
 * Moves a side-scrolling camera after the local player each physics step, aiming 1.8 units above
 * them, and keeps it inside clamp bounds whose left edge only moves right. ShakeCameraBullet sets
 * a flag, a duration and an amount; FixedUpdate then jitters the camera while any flag is set and
 * counts each timer down, clearing its flag at zero or below.
 */
using UnityEngine;

public class CameraFollowBeatEmUpDD : CameraFollowMain {



	#region fixed update
	void FixedUpdate () {
		if(playerController == null){
			// Until a player is bound, each step looks for the Player-tagged object whose hashCode
			// matches the GameManager's; with no match the search repeats next step.
			GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
			for(int i = 0; i < players.Length; i++){
				if(players[i].GetComponent<PlayerController>().hashCode == GameManager.Instance.hashCode){
					playerController = players[i].GetComponent<PlayerController>();
				}
			}
		} else {

		newPositionThree.x = Mathf.SmoothDamp(
			transform.position.x, 
			playerController.transform.position.x, 
			ref velocity.x,
			smooth); 
			newPositionThree.y = Mathf.SmoothDamp(transform.position.y,
			playerController.transform.position.y+1.8f,
			ref velocity.y,
			smooth );
		newPositionThree.z = -10;

			//if camera freezed (Is set on and off on void Update), the camera is locked at its current position
			if (cameraFreezed == false) { 
				// The left bound trails the camera once it is more than 1 unit ahead: with
				// clampMinPosX 0, an x of 1.5 moves it to 1.5, while an x of 0.8 leaves it at 0.
				if (newPositionThree.x > clampMinPosX && Mathf.Abs (newPositionThree.x - clampMinPosX) > 1) {
					clampMinPosX = newPositionThree.x;
				}
			}
		}
			newPositionThree = new Vector3(
			Mathf.Clamp(newPositionThree.x, clampMinPosX, clampMaxPosX),
			Mathf.Clamp(newPositionThree.y, clampMinPosY, clampMaxPosY),
			-10);


		//sets the camera position to the new position
		transform.position = Vector3.Slerp(transform.position, 
			newPositionThree, Time.time);



		Vector3 camPosition = Camera.main.transform.position;

		//Shake the camera after dealing bullet / energy damage
		if (shakeBullet || shakeExplosion || shakeSpawn ) { 
			// Separate insideUnitSphere samples offset x and y by up to shakeAmount each, with
			// depth fixed at -10.
			Vector3 shakePos = new Vector3(camPosition.x + Random.insideUnitSphere.x * shakeAmount,
				camPosition.y + Random.insideUnitSphere.y * shakeAmount, -10);
			transform.localPosition = shakePos;
		}
			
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

			// A CameraShake setting of 100 gives a revolver amount of 0.15 and 50 gives 0.075; any
			// other type sets the flag but keeps the earlier time and amount.
			switch (shakeAmountType) {
			case ShakeAmountType.ShakeAmountBEPunch:
				shakeBulletTime = 0.15f;
				shakeAmount = 0.07f * SettingsManager.Instance.CameraShake*0.01f;
				break;
			case ShakeAmountType.ShakeAmountBEDeadBounce:
				shakeBulletTime = 0.15f;
				shakeAmount = 0.1f * SettingsManager.Instance.CameraShake*0.01f;
				break;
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
			case ShakeAmountType.ShakeAmountBROLaser:
				shakeBulletTime = 0.25f;
				shakeAmount = 0.3f * SettingsManager.Instance.CameraShake*0.01f;
				break;
			}
		}
	}
	#endregion
}
