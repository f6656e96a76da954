/*
 * Renders each skin model in turn with the main camera into a 500×500 texture and writes it as a
 * PNG named by skin id. Models are spawned one at a time under SkinContainer, captured, and the
 * frame buffer is cleared before the next one.
 */
using System.IO;
using UnityEngine;

public class SaveToPng : MonoBehaviour
{
    public Transform SkinContainer;

    private GameObject _currentModel;

    void Start()
    {

    }

    public void ProcessAllIcons()
    {
        var skins = InventoryManager.instance.GetSkinList();

        foreach (var skin in skins)
        {
            if (_currentModel != null)
            {
                // Only one model exists at a time; the previous one is destroyed before the next
                // is spawned.
                DestroyImmediate(_currentModel);
            }

            _currentModel = Instantiate(skin.model, SkinContainer);

            TakePicture(skin.id);

            GL.Clear(true, true, new Color(0f, 0f, 0f, 0f));
        }
    }

    public void TakePicture(string name)
    {
        // A new 500×500 texture is made per call and destroyed once it is written.
        RenderTexture currentRenderTargetTexture = new RenderTexture(500, 500, 1000);
        // The camera's target is set only for this one render and then set back to null, so it
        // goes back to drawing to the screen.
        Camera.main.targetTexture = currentRenderTargetTexture;
        Camera.main.Render();
        Camera.main.targetTexture = null;

        DumpRenderTexture(currentRenderTargetTexture, "./Assets/Sprites/SkinIcons/Generated/" + name + ".png");
        DestroyImmediate(currentRenderTargetTexture);
    }

    public static void DumpRenderTexture(RenderTexture rt, string pngOutPath)
    {
        // The active render target is saved and restored so reading from rt leaves the global
        // state as it was found.
        var old_rt = RenderTexture.active;
        var tex = new Texture2D(rt.width, rt.height);

        RenderTexture.active = rt;
        // ReadPixels reads from the active render texture, hence the switch above.
        tex.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
        tex.Apply();

        File.WriteAllBytes(pngOutPath, tex.EncodeToPNG());
        DestroyImmediate(tex);
        RenderTexture.active = old_rt;
    }
}
