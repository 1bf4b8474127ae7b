/*
 * Dash special: when the attack is charged and the player is neither driving nor already dashing,
 * it restarts the cooldown, sets isDashing until StopDashing runs 0.4 s later, and calls
 * GhostEffectBE with 9 and 0.04.
 */
using UnityEngine;

public class PlayerSpecialAttackDashBeatEmUp : PlayerSpecialAttackBeatEmUp {

	public override void Attack (float angleToShoot)
	{
		if(CanAttack)
		{
			if(!playerControllerBeatEmUp.isDrivingVehicle)
			{
				if(!playerControllerBeatEmUp.isDashing)
				{
					shootCooldown = 0f;
					playerControllerBeatEmUp.isDashing = true;
					Invoke("StopDashing", 0.4f);
					GetComponent<GhostingEffect>().GhostEffectBE(playerControllerBeatEmUp, 9, 0.04f);
				}
			}
		}
	}

	public void StopDashing()
	{
		playerControllerBeatEmUp.isDashing = false;
	}
}
