using UnityEngine;

public class WaterFoot : MonoBehaviour {

    // == Instaciate Foot Steps on Water
    public bool instantiateFootSteps;

    //  ==== Methods
    public void InstantiateFootSteps(GameObject go) {
        // Spawns the water footprint prefab at the given object's position.
        Instantiate(Resources.Load("BROWaterOneFoot"), go.transform.position, Quaternion.identity);
    } 

}
