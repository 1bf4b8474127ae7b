/*
 * Keeps a low-resolution render texture for a separate light camera and publishes it to shaders as
 * the global _mmLightTex. Each frame it rebuilds the texture if the screen size changed and copies
 * the main camera's field of view. It also derives the light camera's culling mask from the main
 * camera's, moving the light plane and this object to a matching layer. OnPreRender and
 * OnPostRender set and clear the ambient light around rendering.
 */
using UnityEngine;

public class LightCapture : MonoBehaviour
{
    /// <summary>
    /// Screen size is divided by this with integer division, e.g. 1920×1080 / 8 gives 240×135; a
    /// value of 0 makes the division throw.
    /// </summary>
    public int DivisionFactor = 8;

    public Color AmbientLightColor;

    public float AmbientLightStrength;

    public Camera LightCamera;

    public GameObject LightPlane;

    public Camera MainCamera;

    public RenderTexture RenderTexture;

  

    void Start()
    {
        this.RecreateTextureIfNeeded();
    }

    /// <summary>
    /// Rebuilds when there is no texture, when it was lost (IsCreated false), or when its size no
    /// longer equals the screen divided by DivisionFactor. The old texture is destroyed before the
    /// new one is made.
    /// </summary>
    private void RecreateTextureIfNeeded()
    {
        bool recreate = false;
        if (this.RenderTexture == null || !this.RenderTexture.IsCreated())
        {
            recreate = true;
        }
        else if (this.RenderTexture.width != Screen.width / this.DivisionFactor || this.RenderTexture.height != Screen.height / this.DivisionFactor)
        {
            recreate = true;
        }
        if (recreate && this.RenderTexture != null)
        {
            UnityEngine.Object.Destroy(this.RenderTexture);
        }
        if (recreate)
        {
            this.RenderTexture = new RenderTexture(Screen.width / this.DivisionFactor, Screen.height / this.DivisionFactor, 32, RenderTextureFormat.Default, RenderTextureReadWrite.Default);
            this.RenderTexture.name = "Light Texture";
            this.RenderTexture.anisoLevel = 0;
            this.RenderTexture.filterMode = FilterMode.Point;
            // This is a global setting, so it disables anisotropic filtering for every texture,
            // not only this one.
            Texture.anisotropicFiltering = AnisotropicFiltering.Disable;
            // The light camera and the shaders must both be pointed at the new texture, since the
            // old one was destroyed.
            this.LightCamera.targetTexture = this.RenderTexture;
            Shader.SetGlobalTexture("_mmLightTex", this.RenderTexture);
        }
    }

    void Update()
    {
        this.RecreateTextureIfNeeded();
        // Only main-camera layers inside this mask are kept, and the result is shifted five layers
        // up to give the light camera's layers.
        int litLayersMask = 15872;
        this.LightCamera.fieldOfView = this.MainCamera.fieldOfView;
        long lightMask = this.MainCamera.cullingMask;
        lightMask &= litLayersMask;
        lightMask <<= 5;
        // Layers change only when the derived mask differs. The loop halves the mask until it is 1
        // or less, giving the index of its highest set bit: mask 8 (binary 1000) gives layer 3,
        // and a mask of 0 gives layer 0.
        if (lightMask != this.LightCamera.cullingMask)
        {
            this.LightCamera.cullingMask = (int)lightMask;
            int lightLayer = 0;
            while (lightMask > 1L)
            {
                lightMask >>= 1;
                lightLayer++;
            }
            GOUtils.SetLayer(this.LightPlane, lightLayer, true);
            GOUtils.SetLayer(base.gameObject, lightLayer, true);
        }
    }

    /// <summary>
    /// These run only if this component sits on a camera. Ambient intensity is reset to 0 after
    /// this camera renders, so cameras rendering later see 0 unless they set it themselves.
    /// </summary>
    private void OnPreRender()
    {
        RenderSettings.ambientLight = this.AmbientLightColor;
        RenderSettings.ambientIntensity = this.AmbientLightStrength;
    }

    private void OnPostRender()
    {
        RenderSettings.ambientIntensity = 0f;
    }
}
