using UnityEngine;

/// <summary>
/// Renders lights at reduced resolution into a texture published to shaders as _mmLightTex.
/// </summary>
public class LightCapture : MonoBehaviour
{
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
    /// The texture is rebuilt when it is missing, not created, or differs from the screen size
    /// divided by DivisionFactor using integer division. For example, 1920x1080 with 8 gives
    /// 240x135. DivisionFactor must not be 0.
    /// </summary>
    private void RecreateTextureIfNeeded()
    {
        bool flag = false;
        if (this.RenderTexture == null || !this.RenderTexture.IsCreated())
        {
            flag = true;
        }
        else if (this.RenderTexture.width != Screen.width / this.DivisionFactor || this.RenderTexture.height != Screen.height / this.DivisionFactor)
        {
            flag = true;
        }
        bool flag2 = flag && this.RenderTexture != null;
        if (flag2)
        {
            UnityEngine.Object.Destroy(this.RenderTexture);
        }
        if (flag)
        {
            this.RenderTexture = new RenderTexture(Screen.width / this.DivisionFactor, Screen.height / this.DivisionFactor, 32, RenderTextureFormat.Default, RenderTextureReadWrite.Default);
            this.RenderTexture.name = "Light Texture";
            this.RenderTexture.anisoLevel = 0;
            this.RenderTexture.filterMode = FilterMode.Point;
            // This is a global setting, so it affects every texture, not just this one.
            Texture.anisotropicFiltering = AnisotropicFiltering.Disable;
            this.LightCamera.targetTexture = this.RenderTexture;
            Shader.SetGlobalTexture("_mmLightTex", this.RenderTexture);
        }
    }

    void Update()
    {
        this.RecreateTextureIfNeeded();
        // The light camera sees only the main camera's layers within this mask, each moved up five
        // layers, so bit n becomes bit n + 5.
        int num = 15872;
        this.LightCamera.fieldOfView = this.MainCamera.fieldOfView;
        long num2 = (long)this.MainCamera.cullingMask;
        num2 &= (long)num;
        num2 <<= 5;
        int cullingMask = this.LightCamera.cullingMask;
        bool flag = num2 != (long)cullingMask;
        if (flag)
        {
            this.LightCamera.cullingMask = (int)num2;
            int num3 = 0;
            // Finds the index of the highest set bit. For example, a mask of 0b100000 gives 5, and
            // an empty mask gives layer 0.
            while (num2 > 1L)
            {
                num2 >>= 1;
                num3++;
            }
            GOUtils.SetLayer(this.LightPlane, num3, true);
            GOUtils.SetLayer(base.gameObject, num3, true);
        }
    }

    /// <summary>
    /// Ambient light applies only while this camera renders. Later cameras see an ambient intensity
    /// of 0.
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
