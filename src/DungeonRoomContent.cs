/*
 * A component whose Start and Update methods do nothing.
 */
using UnityEngine;

public class DungeonRoomContent : MonoBehaviour
{
    void Start()
    {
        
    }
    
    void Update()
    {
        
    }
}
