/*
 * Carries a per-object damage value, 1 by default, editable in the Inspector.
 */
using UnityEngine;

public class PlayerTrigger : MonoBehaviour {

	public int damage = 1;
}
