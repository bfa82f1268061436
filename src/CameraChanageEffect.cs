/*
 * Applies accumulation motion blur to this camera. Each frame the source image is blended into a
 * persistent render texture through a material built from the Camera/MotionBlur shader, and that
 * texture is copied to the output. The Material property creates the material on first use, and
 * OnDisable destroys both the material and the texture.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraChanageEffect : MonoBehaviour
{
    #region Variables

    public RenderTexture RoomSRenderTexture;

    /// <summary>
    /// Sent to the shader inverted as _BlurAmount, so 0.9 here becomes 0.1 there.
    /// </summary>
    [Range(0.0f, 0.9f)]
    public float BlurAmount = 0.5f;

    private Material _motionBlurMaterial;

    private RenderTexture _accumulationTexture;

    #endregion

    #region Properties
    public Material Material
    {
        get
        {
            if (_motionBlurMaterial == null)
            {
                _motionBlurMaterial = new Material(Shader.Find("Camera/MotionBlur"));
            }

            return _motionBlurMaterial;
        }
    }
    #endregion

    #region Mono

    void OnDisable()
    {
        DestroyImmediate(_accumulationTexture);
        DestroyImmediate(_motionBlurMaterial);
    }

    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        if (Material != null)
        {
            // The texture is rebuilt on first use or when the screen size changes, and it is
            // seeded with the current frame so the first blend starts from a real image.
            if (_accumulationTexture == null || _accumulationTexture.width != src.width || _accumulationTexture.height != src.height)
            {
                DestroyImmediate(_accumulationTexture);
                _accumulationTexture = new RenderTexture(src.width, src.height, 0);
                // Hidden and unsaved textures must be destroyed manually, which OnDisable does, as
                // it does the material.
                _accumulationTexture.hideFlags = HideFlags.HideAndDontSave;
                Graphics.Blit(src, _accumulationTexture);
            }

            _accumulationTexture.MarkRestoreExpected();

            Material.SetFloat("_BlurAmount", 1.0f - BlurAmount);

            Graphics.Blit(src, _accumulationTexture, Material);
            Graphics.Blit(_accumulationTexture, dest);
        }
        else
        {
            Graphics.Blit(src, dest);
        }
    }

    #endregion
}
