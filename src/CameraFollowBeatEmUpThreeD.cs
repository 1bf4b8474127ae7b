/*
 * Moves a camera along x toward the players each physics step and sets its z 3.5 units below
 * theirs. Offline the target is the average position of the players in PlayerManager; online it is
 * the local player found by hashCode. ShakeCameraBullet sets a flag, a duration and an amount that
 * FixedUpdate uses to jitter the camera until each timer runs out.
 */
using UnityEngine;
using System.Collections.Generic;
using Photon;

public class CameraFollowBeatEmUpThreeD : CameraFollowMain {

	void FixedUpdate () {

		// Offline mode averages all players. The online branch follows the local player.
		if(PhotonNetwork.offlineMode == true){
			//If there is only one player, focus him, if there are more players, focus the centerof them
			if(PlayerManager.Instance.playersGO.Count == 1){
				currentCenterPositionAllPlayers = PlayerManager.Instance.playersGO[0].transform.position;
			}else{
			// CenterOfVectors returns Vector3.zero for an empty list, so with no players the
			// camera heads for the origin.
			currentCenterPositionAllPlayers = CenterOfVectors (PlayerManager.Instance.playersGO); 
			}

		} else {
			// Online, the local player is searched for every step; with no match the target keeps
			// its last value.
			GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
			for(int i = 0; i < players.Length; i++){
				if(players[i].GetComponent<PlayerController>().hashCode == GameManager.Instance.hashCode){
					playerController = players[i].GetComponent<PlayerController>();
					currentCenterPositionAllPlayers = players[i].transform.position;
				}
			}
		} 
			newPositionThree.x = Mathf.SmoothDamp(
				transform.position.x, 
				currentCenterPositionAllPlayers.x, //Center position of all players
				ref velocity.x,
				smooth); 
		// Only x is smoothed; z follows the players directly, and y is not assigned here, so it
		// keeps whatever newPositionThree.y already held.
		newPositionThree.z = currentCenterPositionAllPlayers.z-3.5f;

		if (cameraFreezed == false) { 
			if (newPositionThree.x > clampMinPosX && Mathf.Abs (newPositionThree.x - clampMinPosX) > 1) {
				clampMinPosX = newPositionThree.x;
			}
		}

		// Here the Y clamp fields limit depth: z is clamped with clampMinPosY and clampMaxPosY
		// while y passes through unchanged.
		newPositionThree = new Vector3(
			Mathf.Clamp(newPositionThree.x, clampMinPosX, clampMaxPosX),
		newPositionThree.y,
			Mathf.Clamp(newPositionThree.z, clampMinPosY, clampMaxPosY));

		// Vector3.Slerp clamps Time.time to 1, so after the first second of play the camera lands
		// on the clamped target each step.
		transform.position = Vector3.Slerp(transform.position, 
			newPositionThree, Time.time);



		Vector3 camPosition = Camera.main.transform.position;
		
		//Shake the camera after dealing bullet / energy damage
		if (shakeBullet || shakeExplosion || shakeSpawn ) { 
			// The shake keeps the camera's depth and offsets x and y by up to shakeAmount each.
			Vector3 shakePos = new Vector3(camPosition.x + Random.insideUnitSphere.x * shakeAmount,
				camPosition.y + Random.insideUnitSphere.y * shakeAmount, camPosition.z);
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

	#region shake camera

	//Shake camera when player deals bullet damage
	public override void ShakeCameraBullet(ShakeAmountType shakeAmountType){
		//Explosion shake takes precedence over ShakeCameraBullet
		if (shakeExplosion == false ) {
			shakeBullet = true;

			// Five types are handled; any other, such as the laser type, sets the flag but keeps
			// the earlier time and amount.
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
			}
		}
	}
	#endregion

	#region center of vectors

	public Vector3 CenterOfVectors(Vector3[] vectors) {
		Vector3 sum = Vector3.zero;
		if (vectors == null || vectors.Length == 0)	{
			return sum;
		}
		
		foreach (Vector3 vec in vectors)		{
			sum += vec;
		}
		return sum / vectors.Length;
	}
	#endregion

	/// <summary>
	/// Averages the positions: players at (0,0,0) and (4,2,-2) give (2,1,-1); null or empty input
	/// returns zero.
	/// </summary>
	public Vector3 CenterOfVectors(List<GameObject> objects) {
		Vector3 sum = Vector3.zero;
		if (objects == null || objects.Count == 0)	{
			return sum;
		}
		
		foreach (GameObject go in objects)		{
			sum += go.transform.position;
		}
		return sum / objects.Count;
	}
}
