/*
 * When a collider tagged GroundCollider leaves this 2D trigger, sets instantiateFootSteps on a
 * WaterFoot found on that collider or one of its parents. If none is found, nothing happens.
 */
using UnityEngine;

public class Water : MonoBehaviour {

    void OnTriggerExit2D(Collider2D coll) {
        if (coll.gameObject.CompareTag("GroundCollider")) {
            WaterFoot waterFootScript = coll.GetComponentInParent<WaterFoot>();
            // ** Instantiate Foot Steps on Water
            if (waterFootScript != null) {
                waterFootScript.instantiateFootSteps = true;
            }
        }
    }
}
