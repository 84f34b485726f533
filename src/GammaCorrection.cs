/*
 * Post-processes each camera frame through a material.
 */
using UnityEngine;

public class GammaCorrection : MonoBehaviour
{
    public Material gammaCorrectionMaterial; 
    public float gammaValue = 1f;

    private void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        // Set every frame so changes to gammaValue apply immediately.
        gammaCorrectionMaterial.SetFloat("_Gamma", gammaValue);
        Graphics.Blit(src, dest, gammaCorrectionMaterial);
    }
}
