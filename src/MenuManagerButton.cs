/*
 * Each frame, marks this button as focused when the PauseMenuManager object's focusedButton is
 * this one.
 */
using UnityEngine;

public class MenuManagerButton : MonoBehaviour {

	public MenuManagerButton up, down;
	public bool hasFocus;

	public int btnIndex;

	void Update () {

		hasFocus = GameObject.Find ("PauseMenuManager").GetComponent<PauseMenuManager>().focusedButton == this;

	}



}
