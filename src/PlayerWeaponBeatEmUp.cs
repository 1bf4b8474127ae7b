/*
 * Weapon component that keeps a list of weapon type and ammo pairs; on Start it shows the
 * line-renderer object and hides it again 0.1 s later through Invoke.
 */
using System.Collections.Generic;
using XboxCtrlrInput;
using UnityEngine;

public class PlayerWeaponBeatEmUp : PlayerWeaponMain {
	public GameObject playerWeaponLineRenderer;
	public List <Weapon> listWeapons = new List<Weapon> ();

	public struct Weapon
	{
		public int weaponType;
		public int ammoAmount;
		public Weapon(int wType , int aAmount)
		{
			weaponType = wType ;
			ammoAmount = aAmount;
		}
	}

	void Start () 
	{
		if(playerWeaponLineRenderer != null)
		{
			playerWeaponLineRenderer.SetActive(true);
		}

		Invoke("SetActiveLineRenderer", 0.1f);
	}

	public void SetActiveLineRenderer()
	{
		if(playerWeaponLineRenderer != null)
		{
			playerWeaponLineRenderer.SetActive(false);
		}
	}
}
