/*
 * A component whose Start and Update do nothing; DungeonWing refers to it for exit variants.
 */
using UnityEngine;

public class DungeonExitContent : MonoBehaviour
{
    void Start()
    {
        
    }
    
    void Update()
    {
        
    }
}
