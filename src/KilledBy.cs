/*
 * Tags an object with a KilledBy value chosen in the Inspector.
 */
using UnityEngine;

public class KilledBy : MonoBehaviour
{
    public KilledByManager.KilledBy killedBy;
}
