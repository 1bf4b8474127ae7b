/*
 * Keeps this object's z rotation equal to the linked enemy's aim angle every frame.
 */
using UnityEngine;

public class BROEnemyWeapon : Photon.MonoBehaviour 
{
    public BROEnemyMain broEnemyMain;

	void Update () 
	{
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, broEnemyMain.angle));
    }
}
