using UnityEngine;

/// <summary>
/// Scrolls the boost texture and switches to the perfect material while the score multiplier is
/// above 2.
/// </summary>
public class Boost : MonoBehaviour
{
    public MeshRenderer MeshRenderer;

    private float offset;
    private Material currentMaterial;
    public Material NormalMaterial;
    public Material PerfectMaterial;

    // Start is called before the first frame update
    void Start()
    {
        // Reading .material gives this renderer its own material instance, so the scroll does not
        // touch the shared asset.
        offset = MeshRenderer.material.mainTextureOffset.x;
    }

    // Update is called once per frame
    void Update()
    {
        offset += 1f * Time.deltaTime;
        MeshRenderer.material.SetTextureOffset("_MainTex", new Vector2(offset, 0f));
        // Once .material has been read, the renderer holds an instance that never equals the
        // assigned asset, so the checks compare the material last assigned here.
        if (GameManager.instance.ScoreMultiplier > 2 && 
            currentMaterial != PerfectMaterial)
        {
            currentMaterial = PerfectMaterial;
            MeshRenderer.material = PerfectMaterial;
            // The offset is reapplied right after a swap so the scroll does not jump back to the
            // new material's own offset.
            MeshRenderer.material.SetTextureOffset("_MainTex", new Vector2(offset, 0f));
        }
        else if (GameManager.instance.ScoreMultiplier <= 2 &&
            currentMaterial != NormalMaterial)
        {
            currentMaterial = NormalMaterial;
            MeshRenderer.material = NormalMaterial;
            MeshRenderer.material.SetTextureOffset("_MainTex", new Vector2(offset, 0f));
        }
    }
}
