using UnityEngine;

/// <summary>
/// A first-aid kit on the ground. A player who touches it is healed by healAmount
/// (SendPickupFirstAid) and the kit goes away. A dropped kit (autoDestroy) also goes away by itself
/// after timeToAutoDestroy seconds; the map's own kit clears autoDestroy.
/// </summary>
public class PickupFirstAid : MonoBehaviour {

	public int healAmount = 5;
	public bool autoDestroy = true;
	public float timeToAutoDestroy = 10f;

	private bool wasPickedUp;

	void Start ()
	{
		// Start runs after the spawner has set autoDestroy on the new kit.
		if (autoDestroy) {
			Invoke ("DestroyPickup", timeToAutoDestroy);
		}
	}

	void OnTriggerEnter2D (Collider2D coll)
	{
		if (coll.gameObject.CompareTag ("Player")) {
			Pickup (coll.GetComponentInParent<PlayerController> ());
		}
	}

	// The BE pickups and players are 3D.
	void OnTriggerEnter (Collider coll)
	{
		if (coll.gameObject.CompareTag ("Player")) {
			Pickup (coll.GetComponentInParent<PlayerController> ());
		}
	}

	/// <summary>
	/// wasPickedUp keeps a second touch before the end-of-frame destroy from healing twice.
	/// </summary>
	void Pickup (PlayerController playerController)
	{
		if (playerController != null && !wasPickedUp) {
			wasPickedUp = true;
			playerController.SendPickupFirstAid (healAmount);
			DestroyPickup ();
		}
	}

	void DestroyPickup ()
	{
		if (PhotonNetwork.offlineMode) {
			Destroy (gameObject);
		} else if (PhotonNetwork.isMasterClient) {
			PhotonNetwork.Destroy (gameObject);
		}
	}
}
