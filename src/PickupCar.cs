using UnityEngine;

/// <summary>
/// A car on the map. A player who touches it gets in (PlayerController.PickupCar); the car stays,
/// follows the driver and turns carSpriteGO with the driving direction.
/// </summary>
public class PickupCar : MonoBehaviour {

	public GameObject carSpriteGO;

	void OnTriggerEnter2D (Collider2D coll)
	{
		if (coll.gameObject.CompareTag ("Player")) {
			PlayerController playerController = coll.GetComponentInParent<PlayerController> ();

			if (playerController != null && !playerController.isDrivingVehicle) {
				playerController.PickupCar (transform.position, gameObject);
			}
		}
	}
}
