/*
 * A component with empty Start and Update; DungeonRoom keeps a list of them.
 */
using UnityEngine;

public class Entity : MonoBehaviour
{
   
    void Start()
    {
        
    }
    
    void Update()
    {
        
    }
}
