/*
 * Starts a dash as the special attack: when CanAttack holds and the player is neither driving nor
 * already dashing, it zeroes shootCooldown, sets isDashing and shows a ghost trail; StopDashing
 * clears isDashing 0.4 seconds later.
 */
using UnityEngine;

public class PlayerSpecialAttackDashBeatEmUpTopDownShooter : PlayerSpecialAttackBeatEmUpTopDownShooter
{

	public override void Attack(float angleToShoot)
	{
		// The isDashing check keeps a second press during a dash from scheduling another
		// StopDashing.
		if (CanAttack && playerControllerBeatEmUpTopDownShooter.isDrivingVehicle == false && playerControllerBeatEmUpTopDownShooter.isDashing == false)
		{
			shootCooldown = 0f;

			playerControllerBeatEmUpTopDownShooter.isDashing = true;
			Invoke("StopDashing", 0.4f);

			GetComponent<GhostingEffect>().GhostEffect(9, 0.04f);
		}
	}

	public void StopDashing()
	{
		playerControllerBeatEmUpTopDownShooter.isDashing = false;
	}

}
