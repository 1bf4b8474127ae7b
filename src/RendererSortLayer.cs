/*
 * Copies the Inspector sorting layer name and order onto this object's TrailRenderer once, at
 * Start.
 */
using UnityEngine;

public class RendererSortLayer : MonoBehaviour {
    public int sortingOrder;
    public string sortingLayerName = string.Empty;

    void Start() {      
        TrailRenderer myRenderer = GetComponent<TrailRenderer>();
        myRenderer.sortingLayerName = sortingLayerName;
        myRenderer.sortingOrder = sortingOrder;    
    }
}
