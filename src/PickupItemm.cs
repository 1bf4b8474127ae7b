using UnityEngine;

/// <summary>
/// One of PickupItemManager's nine items on the ground. ChangeToRandomType draws a type still in
/// the manager's list (so no two on the map are the same) and shows its sprite. A player who
/// touches it turns that item's flag on, adds it to the items picked up, and the pickup goes away.
/// </summary>
public class PickupItemm : MonoBehaviour {

	[HideInInspector]
	public int itemType;

	private bool wasPickedUp;

	/// <summary>
	/// The caller checks that the manager's list is not empty.
	/// </summary>
	public void ChangeToRandomType ()
	{
		int index = Random.Range (0, PickupItemManager.Instance.listOfAllItems.Count);
		itemType = PickupItemManager.Instance.listOfAllItems[index];
		PickupItemManager.Instance.RemoveItemListOfAllItems (index);

		PickupItemManager manager = PickupItemManager.Instance;
		Sprite sprite = manager.spriteDoubleDamage;

		switch (itemType) {
		case 1:
			sprite = manager.spriteMoreOneDamageToEnemiesOnCollision;
			break;
		case 2:
			sprite = manager.spriteLessDamage;
			break;
		case 3:
			sprite = manager.spriteSemiImmortal;
			break;
		case 4:
			sprite = manager.spriteMoveFaster;
			break;
		case 5:
			sprite = manager.spriteMoreMaxHealth;
			break;
		case 6:
			sprite = manager.spriteBetterAccuracy;
			break;
		case 7:
			sprite = manager.spriteFasterAttack;
			break;
		case 8:
			sprite = manager.spriteFasterBulletReflection;
			break;
		}

		GetComponent<SpriteRenderer> ().sprite = sprite;
	}

	void OnTriggerEnter2D (Collider2D coll)
	{
		if (coll.gameObject.CompareTag ("Player") && !wasPickedUp) {
			wasPickedUp = true;

			PickupItemManager manager = PickupItemManager.Instance;

			switch (itemType) {
			case 0:
				manager.doubleDamage = true;
				break;
			case 1:
				manager.moreOneDamageToEnemiesOnCollision = true;
				break;
			case 2:
				manager.lessDamage = true;
				break;
			case 3:
				manager.semiImmortal = true;
				break;
			case 4:
				manager.moveFaster = true;
				break;
			case 5:
				manager.moreMaxHealth = true;
				break;
			case 6:
				manager.betterAccuracy = true;
				break;
			case 7:
				manager.fasterAttack = true;
				break;
			case 8:
				manager.fasterBulletReflection = true;
				break;
			}

			manager.AdicionaItemNaListaDePickupedUp (itemType);
			AudioManager.Instance.PickupItem ();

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
