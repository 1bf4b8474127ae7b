/*
 * Marks its GameObject to survive scene loads, starting in Awake.
 */
using UnityEngine;

public class PlayerCrosshairGO : MonoBehaviour {

	void Awake () {
		DontDestroyOnLoad (this.gameObject);
	}
}
