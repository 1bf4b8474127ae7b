/*
 * Exposes two Inspector-assigned GameObject references, a machine-gun bullet and a shot impact,
 * through a static Instance kept across scene loads.
 */
using UnityEngine;


public class PooledObjectsManager : MonoBehaviour
{
    public static PooledObjectsManager Instance = null;
    //XTSHOOTER BRING FROM POOL
    public GameObject XTBulletMachineGun;
    
    
    public GameObject XTShootImpact;



    void Awake()
	{
		if(Instance == null)
		{
			Instance = this;
		}
		else if(Instance != this)
		{
			Destroy(gameObject);
		}
		
		DontDestroyOnLoad(gameObject);
	}
}
