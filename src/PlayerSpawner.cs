/*
 * Spawns one networked player object for each entry in PlayerManager's players list, choosing the
 * prefab by the current game mode cartridge and that player's characterType. Each object is set up
 * for its mode, registered with PlayerManager and GameManager, and then, when it has a
 * PlayerController, given the team, its input actions and a starting weapon that depends on the
 * mode. Pickup item state is reset once before the loop.
 */
using UnityEngine;

public class PlayerSpawner : MonoBehaviour {
	
	public void CreateLocalPlayer (Team team) {
		PickupItemManager.Instance.Reset ();

		// The team travels as an int in the instantiation data, and every player spawned by this
		// call gets the same team.
		object[] instantiationData = new object[] { (int)team }; 
		// Stays null if the cartridge matches none of the cases below; the registration steps
		// after the switch expect it to be set.
		GameObject playerGO = null;

		// characterType indexes the prefab array of the current cartridge, so it must lie within
		// that array's bounds.
		for (int i = 0; i < PlayerManager.Instance.players.Count; i++) {
			switch (GameManager.Instance.gameModeCartridge) {
			case GameManager.GameModeCartridge.MS:
				// PhotonNetwork.Instantiate takes the prefab by name, with position, rotation,
				// group 0 and the instantiation data.
				playerGO = PhotonNetwork.Instantiate (GameManager.Instance.charactersMSTopDown[PlayerManager.Instance.players[i].characterType].name, Vector2.zero, Quaternion.identity, 0, instantiationData);
				// MS sets input actions and the selected color on the top-down controller before
				// the generic setup below.
				playerGO.GetComponent <PlayerControllerTopDown> ().playerActions = PlayerManager.Instance.players[i].playerActions;
				playerGO.GetComponent <PlayerControllerTopDown> ().spriteRenderer.color = PlayerManager.Instance.players [i].currentSelectedColor;
				break;
			case GameManager.GameModeCartridge.GB:
				playerGO = PhotonNetwork.Instantiate (GameManager.Instance.charactersGBTopDown[PlayerManager.Instance.players[i].characterType].name, Vector2.zero, Quaternion.identity, 0, instantiationData);
				break;
			case GameManager.GameModeCartridge.US:
				playerGO = PhotonNetwork.Instantiate (GameManager.Instance.charactersUSTopDown[PlayerManager.Instance.players[i].characterType].name, Vector2.zero, Quaternion.identity, 0, instantiationData);
				break;
			case GameManager.GameModeCartridge.XT:
                playerGO = PhotonNetwork.Instantiate(GameManager.Instance.charactersXTPlatform[PlayerManager.Instance.players[i].characterType].name, Vector2.zero, Quaternion.identity, 0, instantiationData);
                break;

			case GameManager.GameModeCartridge.BE:

                if (GameManager.Instance.isMobileVersion) {
                    // On mobile the character is picked at random and written back to the player
                    // record, so later reads of characterType see the random pick.
                    PlayerManager.Instance.players[i].characterType = Random.Range (0, GameManager.Instance.charactersBEBeatEmUP.Length);
                }

                // BE spawns at a fixed 3D point rather than the origin.
                playerGO = PhotonNetwork.Instantiate (GameManager.Instance.charactersBEBeatEmUP[PlayerManager.Instance.players[i].characterType].name, new Vector3(0, -4, -7.8f), Quaternion.identity, 0, instantiationData);
				// Gravity off and a kinematic body keep physics from moving the spawned character.
				playerGO.GetComponent <CustomGravity> ().gravityScale = 0;
				playerGO.GetComponent <Rigidbody> ().isKinematic = true;
				playerGO.GetComponent <PlayerControllerBeatEmUp> ().playerActions = PlayerManager.Instance.players[i].playerActions;
				playerGO.GetComponent <PlayerControllerBeatEmUp> ().spriteRenderer.color = PlayerManager.Instance.players [i].currentSelectedColor;
				break;
			case GameManager.GameModeCartridge.DT:
				// The flag is set before the DT player is instantiated.
				GameManager.Instance.isIntoAirplane = true;
				playerGO = PhotonNetwork.Instantiate (GameManager.Instance.charactersDTTopDown[PlayerManager.Instance.players[i].characterType].name, Vector2.zero, Quaternion.identity, 0, instantiationData);
				break;
			case GameManager.GameModeCartridge.FP:
				playerGO = PhotonNetwork.Instantiate (GameManager.Instance.charactersFPShooter[PlayerManager.Instance.players[i].characterType].name, Vector3.zero, Quaternion.identity, 0, instantiationData);
				// FP and TP turn off Rigidbody gravity on the spawned object.
				playerGO.GetComponent <Rigidbody> ().useGravity = false;
				break;
			case GameManager.GameModeCartridge.TP:
				playerGO = PhotonNetwork.Instantiate (GameManager.Instance.charactersTPShooter[PlayerManager.Instance.players[i].characterType].name, Vector3.zero, Quaternion.identity, 0, instantiationData);
				playerGO.GetComponent <Rigidbody> ().useGravity = false;
				break;
			case GameManager.GameModeCartridge.BRO:
				playerGO = PhotonNetwork.Instantiate (GameManager.Instance.charactersBROBeatEmUP[PlayerManager.Instance.players[i].characterType].name, Vector2.zero, Quaternion.identity, 0, instantiationData);
				break;
			}

			// Cleared on every spawn, since at least one living player now exists.
			PlayerManager.Instance.isAllPlayersDead = false;
			PlayerManager.Instance.playersGO.Add (playerGO);
			// The component may be null and is added to the list anyway; the null check below
			// guards only the setup steps.
			PlayerManager.Instance.playerControllers.Add (playerGO.GetComponent <PlayerController> ());
			
			// With several players, this ends up holding the last one spawned.
			GameManager.Instance.currentPlayerGO = playerGO;

			PlayerController playerController = playerGO.GetComponent<PlayerController> ();

			if (playerController != null) {
				playerController.SetTeam (team);
				// Input actions are assigned here for every mode, including those already set
				// through the mode-specific controller above.
				playerController.playerActions = PlayerManager.Instance.players[i].playerActions;

				switch (GameManager.Instance.gameModeCartridge) {
                case GameManager.GameModeCartridge.MS:
                    // MS and GB hand out the same revolver whatever the characterType.
                    playerController.playerWeapon.PickupWeapon(PlayerWeaponMain.WeaponType.MSPickupWeaponRevolver, 40, 0, 0);
                    break;
                case GameManager.GameModeCartridge.GB:
                    playerController.playerWeapon.PickupWeapon(PlayerWeaponMain.WeaponType.GBPickupWeaponRevolverTwo, 40, 0, 0);
                    break;
                case GameManager.GameModeCartridge.US:
					
					// Weapon choice follows each player's own characterType. Types above 3 get no
					// starting weapon.
					switch (PlayerManager.Instance.players[i].characterType) {
					case 0:
						playerController.playerWeapon.PickupWeapon (PlayerWeaponMain.WeaponType.USPickupWeaponSwordOne, 40, 0, 0);
						break;
					case 1:
						playerController.playerWeapon.PickupWeapon (PlayerWeaponMain.WeaponType.USPickupWeaponMagicWandOne, 40, 0, 0);
						break;
					case 2:
						playerController.playerWeapon.PickupWeapon (PlayerWeaponMain.WeaponType.USPickupWeaponMagicWandRose, 40, 0, 0);
						break;
					case 3:
						// Type 3 gets the same sword as type 0 but with 80 instead of 40 as the
						// second argument.
						playerController.playerWeapon.PickupWeapon (PlayerWeaponMain.WeaponType.USPickupWeaponSwordOne, 80, 0, 0);
						break;
					default:
						break;
					}

                    break;
                case GameManager.GameModeCartridge.XT:
				
					switch (PlayerManager.Instance.players[i].characterType) {
					case 0:
						// XT gives all four types the same machine gun through the platform weapon
						// component; other types get none.
						playerController.playerWeaponPlatform.PickupWeapon (PlayerWeaponMain.WeaponType.XTPickupWeaponMachineGun, 40, false);
						break;
					case 1:
						playerController.playerWeaponPlatform.PickupWeapon (PlayerWeaponMain.WeaponType.XTPickupWeaponMachineGun, 40, false);
						break;
					case 2:
						playerController.playerWeaponPlatform.PickupWeapon (PlayerWeaponMain.WeaponType.XTPickupWeaponMachineGun, 40, false);
						break;
					case 3:
						playerController.playerWeaponPlatform.PickupWeapon (PlayerWeaponMain.WeaponType.XTPickupWeaponMachineGun, 40, false);
						break;
					default:
						break;
					}

                    break;
                case GameManager.GameModeCartridge.BE:
                    // BE, DT and BRO get no starting weapon.
                    break;
                case GameManager.GameModeCartridge.DT:
                    break;
                case GameManager.GameModeCartridge.FP:
				
					switch (PlayerManager.Instance.players[i].characterType) {
					case 0:
						// FP uses the FPS weapon component, with one machine gun for types 0 to 3.
						playerController.playerWeaponFPS.PickupWeapon (PlayerWeaponMain.WeaponType.FPPickupWeaponMachineGun, 40, 0, 0);
						break;
					case 1:
						playerController.playerWeaponFPS.PickupWeapon (PlayerWeaponMain.WeaponType.FPPickupWeaponMachineGun, 40, 0, 0);
						break;
					case 2:
						playerController.playerWeaponFPS.PickupWeapon (PlayerWeaponMain.WeaponType.FPPickupWeaponMachineGun, 40, 0, 0);
						break;
					case 3:
						playerController.playerWeaponFPS.PickupWeapon (PlayerWeaponMain.WeaponType.FPPickupWeaponMachineGun, 40, 0, 0);
						break;
					default:
						break;
					}

                    break;
                case GameManager.GameModeCartridge.TP:
				
					switch (PlayerManager.Instance.players[i].characterType) {
					case 0:
						// TP uses the third-person weapon component, with one machine gun for
						// types 0 to 3.
						playerController.playerWeaponThirdPersonShooter.PickupWeapon (PlayerWeaponMain.WeaponType.TPPickupWeaponMachineGun, 40, 0, 0);
						break;
					case 1:
						playerController.playerWeaponThirdPersonShooter.PickupWeapon (PlayerWeaponMain.WeaponType.TPPickupWeaponMachineGun, 40, 0, 0);
						break;
					case 2:
						playerController.playerWeaponThirdPersonShooter.PickupWeapon (PlayerWeaponMain.WeaponType.TPPickupWeaponMachineGun, 40, 0, 0);
						break;
					case 3:
						playerController.playerWeaponThirdPersonShooter.PickupWeapon (PlayerWeaponMain.WeaponType.TPPickupWeaponMachineGun, 40, 0, 0);
						break;
					default:
						break;
					}

                    break;
                case GameManager.GameModeCartridge.BRO:
                    break;
                }
            }
		}
	}
}
