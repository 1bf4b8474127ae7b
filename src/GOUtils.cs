using UnityEngine;

/// <summary>
/// GameObject utilities
/// </summary>
public static class GOUtils
{
    /// <summary>
    /// Changes the layer for this object and all children
    /// </summary>
    /// <param name="toSet">The object to change the layer on.</param>
    /// <param name="newLayer">The layer to set.</param>
    /// <param name="overrideNonDefaultLayer">if set to <c>true</c> override children who's layer is not default.</param>
    public static void SetLayer(this GameObject toSet, int newLayer, bool overrideNonDefaultLayer)
    {
        SetLayerInChildren(toSet, newLayer, overrideNonDefaultLayer);
        // Lights go on layer newLayer + 5, so base layers 9 to 13 map onto the light layers 14 to
        // 18.
        RestrictLightsToLayer(toSet, newLayer + 5);
    }

    /// <summary>
    /// Same as above, but the light layer comes from objectLayer instead of newLayer.
    /// </summary>
    public static void SetLayer(this GameObject toSet, int newLayer, int objectLayer, bool overrideNonDefaultLayer)
    {
        SetLayerInChildren(toSet, newLayer, overrideNonDefaultLayer);
        RestrictLightsToLayer(toSet, objectLayer + 5);
    }

    static void SetLayerInChildren(GameObject parent, int newLayer, bool overrideNonDefaultLayer)
    {
        // If the object has a non default layer and isn't the same as the reference layer, 
        // we should not be changing it. Since this is being done recursively, since the layer
        // doesn't change below either. The "cascade" is only terminated.
        // if the child is not on the Default layer or it is not on the same layer as the parent
        if(parent == null || (!overrideNonDefaultLayer && parent.layer != 0 && parent.layer != newLayer))
            return;

        // Actually change the layer now.
        parent.layer = newLayer;

        // Recursively run this method for all children of the GameObject passed in.
        Transform parentTransform = parent.transform;
        for (int i = 0; i < parentTransform.childCount; i++)
        {
            GameObject child = parentTransform.GetChild(i).gameObject;
            SetLayerInChildren(child, newLayer, overrideNonDefaultLayer);
        }
    }

    private static void RestrictLightsToLayer(GameObject toRestrict, int lightLayer)
    {
        if(toRestrict == null)
            return;

        // Includes lights on toRestrict itself, but only those on active objects.
        Light[] lights = toRestrict.GetComponentsInChildren<Light>();

        int lightMask = CalcLightMask(toRestrict, lightLayer);
        foreach(Light light in lights) {
            light.cullingMask = lightMask;
            // Each light is moved onto lightLayer as well as masked to it.
            light.gameObject.layer = lightLayer;
        }
    }

    /// <summary>
    /// Calc the Light.cullMask for the given GameObject and layer
    /// </summary>
    /// <returns>
    /// 32-Bit int that can be used as Light.cullMask
    /// </returns>
    /// <param name='layer'>
    /// the layer of the given GameObject.
    /// </param>
    /// <param name='go'>
    /// the GameObject to calc for.
    /// </param>
    public static int CalcLightMask(GameObject go, int layer)
    {
        //LayerMask that defines all available lights
        int[] lightLayers = new int[] { 14, 15, 16, 17, 18 };

        // Starts with every layer set, then clears each light layer except the given one. For
        // layer 15, bits 14, 16, 17 and 18 are cleared, and 15 plus all non-light layers remain.
        ulong mask = ulong.MaxValue;

        long mask_final = (long)mask;

        //get all other lights and exclude them
        foreach (int lightLayer in lightLayers) {
            if (layer != lightLayer) { 
                // Masking with 31 keeps the shift within the 32 int bits that layers use.
                mask_final &= ~(((long)1) << (lightLayer & 31)); 
            }
        }
        // The cast keeps the low 32 bits, which hold all Unity layers.
        return (int)mask_final;
    }
}
