/*
 * Dash special attack: sets the controller's dashing flag, resets the cooldown, shows a ghost
 * trail, and clears the flag again after 0.4 s.
 */
using UnityEngine;

public class PlayerSpecialAttackDashBeatEmUpDD : PlayerSpecialAttackBeatEmUpDD
{

	public override void Attack(float angleToShoot)
	{
		if (CanAttack && playerControllerBeatEmUpDD.isDrivingVehicle == false && playerControllerBeatEmUpDD.isDashing == false)
		{
			shootCooldown = 0f;

			playerControllerBeatEmUpDD.isDashing = true;
			// Invoke finds the method by its name, so renaming StopDashing would break the call
			// without any compiler error.
			Invoke("StopDashing", 0.4f);

			GetComponent<GhostingEffect>().GhostEffectBEDD(playerControllerBeatEmUpDD, 9, 0.04f);
		}
	}

	public void StopDashing()
	{
		playerControllerBeatEmUpDD.isDashing = false;
	}

}
