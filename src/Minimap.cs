/*
 * Creates a screen-sized render texture with a 24-bit depth buffer and has the minimap camera
 * render into it. The texture is shown in a RawImage and released when this object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Minimap : MonoBehaviour
{
    public Camera minimapCam;
    public RawImage minimapRenderer;

    private RenderTexture renderTexture;
    void Start()
    {
        renderTexture = new RenderTexture(Screen.width, Screen.height, 24);

        minimapCam.targetTexture = renderTexture;

        minimapRenderer.texture = renderTexture;
    }

    void OnDestroy()
    {
        renderTexture.Release();
    }
}
