/*
 * Swaps the model under SkinPlace for the current skin's model, and for the default skin hands its
 * first renderer to Player.
 */
using UnityEngine;
using UnityEngine.AI;

public class UseSkin : MonoBehaviour
{
    SkinParameter.Skin skin;
    public Transform SkinPlace;

    void Start()
    {
        RefreshSkin();

    }

    public void RefreshSkin()
    {
        skin = InventoryManager.instance.GetCurrentSkin();
        // remove old skin object 
        for (int i = 0; i < SkinPlace.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount stays fixed and every
            // old child is removed.
            Destroy(SkinPlace.GetChild(i).gameObject);
        }
        GameObject skinModel = Instantiate(skin.model, SkinPlace);

        if(InventoryManager.instance.IsCurrentSkinDefault())
        {
            Debug.Log(skinModel.GetComponent<SkinModel>());
            Debug.Log(skinModel.GetComponent<SkinModel>().Renderers[0]);
            // The cast needs Renderers[0] to be a MeshRenderer; any other renderer type throws.
            GetComponent<Player>().MeshRenderer = (MeshRenderer)skinModel.GetComponent<SkinModel>().Renderers[0];
            Debug.Log(GetComponent<Player>().MeshRenderer);
        }
    }
}
