using UnityEngine;

public class BulletReflection : MonoBehaviour {
	#region variables
	public Bullet				bullet;
	public Rigidbody2D			rigidbod;
	public Transform 			bullettransform; // Is the bullet transform, taken out because otherwise not given to Reflection cnd
	public CircleCollider2D		circleCollider2D; // Used to enable / disable when the Bullet is bouncing / reflecting
	#endregion
	#region trigger
	// Bounce off walls, two different ways
	void OnCollisionEnter2D(Collision2D other) {

		if(other.transform.CompareTag("Wall")){
			// The collider is turned back on at the end of CollisionWithWall.
			circleCollider2D.enabled = false;		//reenable after reflection to avoid recollisions
			CollisionWithWall (other);
		}
	}
	#endregion
	#region Reflection
	void CollisionWithWall(Collision2D other) {
		// This method calulates the reflection


		Vector2 newDirection = Vector2.Reflect(transform.right, other.contacts [0].normal);
		// Player shots with the pickup always bounce at 16. All other shots keep their own bullet
		// speed.
		if (PickupItemManager.Instance.fasterBulletReflection == true && bullet.isEnemyShot == false) {
			rigidbod.velocity = newDirection.normalized * 16f;
		} else {
			rigidbod.velocity = newDirection.normalized * bullet.speedBulletVelocity;
		}
		// Rotates the bullet
		Vector2 velocity = rigidbod.velocity;
		// This is the heading of the new velocity. For example, (0,5) gives 90 degrees. The
		// transform and the body are both set so the sprite faces the way it moves.
		float angle = Mathf.Atan2 (velocity.y, velocity.x) * Mathf.Rad2Deg;
		bullettransform.rotation = Quaternion.AngleAxis (angle, Vector3.forward);
		rigidbod.MoveRotation (angle);
		circleCollider2D.enabled = true;

	}
	#endregion
}
