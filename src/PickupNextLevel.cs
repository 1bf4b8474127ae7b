using UnityEngine;

/// <summary>
/// The way to the next map, which the adventure mode puts where the last enemy fell. A player who
/// touches it sends the pickup (SendPickupNextLevel), which loads the next map of the room's queue.
/// </summary>
public class PickupNextLevel : MonoBehaviour {

	private bool wasPickedUp;

	/// <summary>
	/// wasPickedUp keeps a second player touching it before the map changes from loading it twice.
	/// </summary>
	void OnTriggerEnter2D (Collider2D coll)
	{
		if (coll.gameObject.CompareTag ("Player") && !wasPickedUp) {
			PlayerController playerController = coll.GetComponentInParent<PlayerController> ();

			if (playerController != null) {
				wasPickedUp = true;
				playerController.SendPickupNextLevel ();
			}
		}
	}
}
