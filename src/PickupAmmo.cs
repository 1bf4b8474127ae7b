using UnityEngine;

/// <summary>
/// Ammo on the ground. A player who touches it gets pickupAmmoMultiplayer times the ammo pickup of
/// the weapon in hand (SendPickupAmmo) and the pickup goes away. Dropped ammo (autoDestroy) also
/// goes away by itself after timeToAutoDestroy seconds; the map's own ammo clears autoDestroy.
/// </summary>
public class PickupAmmo : MonoBehaviour {

	public int pickupAmmoMultiplayer = 1;
	public bool autoDestroy = true;
	public float timeToAutoDestroy = 10f;

	private bool wasPickedUp;

	void Start ()
	{
		// Start runs after the spawner has set autoDestroy on the new pickup.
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
	/// wasPickedUp keeps a second touch before the end-of-frame destroy from giving the ammo twice.
	/// </summary>
	void Pickup (PlayerController playerController)
	{
		if (playerController != null && !wasPickedUp) {
			wasPickedUp = true;
			playerController.SendPickupAmmo (pickupAmmoMultiplayer);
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
