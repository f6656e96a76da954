/*
 * Draws one carousel entry for Skin: a scaled and turned copy of the skin's model, the unlock
 * objective and progress from the linked achievement, and a locked look while the skin is not
 * unlocked. SetData does all of this. It runs on Start and again on each Refresh, replacing the
 * previous model. Skin must be assigned before Start runs, which BoatSkinList does right after
 * instantiating the slot.
 */
using UnityEngine;

public class BoatSkinSlot : MonoBehaviour
{
    public SkinParameter.Skin Skin;
    private Achievement _achievement;
    public Transform SkinContainer;
    public TMPro.TextMeshPro ObjectiveText;
    public TMPro.TextMeshPro ObjectiveShadowText;
    public SpriteRenderer ProgressBar;
    public SpriteRenderer ProgressFill;
    public TMPro.TextMeshPro Progresstext;
    public TMPro.TextMeshPro ProgressShadowText;
    public Material LockedMaterial;
    private bool initialized = false;

    // Start is called before the first frame update
    void Start()
    {
        SetData();
    }

    private void SetData()
    {
        // With no Skin set, the slot is left untouched.
        if (Skin != null)
        {
            //Set Skin
            if (SkinContainer.childCount > 0)
            {
                // Refresh instantiates a new model, so the previous one is removed first. Only
                // child 0 is destroyed, and Destroy takes effect at the end of the frame.
                Destroy(SkinContainer.GetChild(0).gameObject);
            }
            GameObject model = Instantiate(Skin.model, SkinContainer);
            model.transform.localPosition = new Vector3(0, 0, GetZForSkin(Skin.id));
            // The model is shown at a tenth of the prefab's own scale, turned 180 degrees about Y,
            // with its Z rotation cleared.
            model.transform.localScale = Skin.model.transform.localScale * 0.1f;
            model.transform.localEulerAngles = new Vector3(model.transform.localEulerAngles.x, model.transform.localEulerAngles.y + 180f, 0);

            //Set Objective
            if (Skin.defaultSkin == true)
            {
                ObjectiveText.gameObject.SetActive(false);
                ObjectiveShadowText.gameObject.SetActive(false);
                ProgressBar.gameObject.SetActive(false);
            }
            else
            {
                // Every non-default skin needs an achievement mapped to its id, since the
                // description and progress are read from it.
                _achievement = AchievementManager.instance.GetAchievementForSkin(Skin.id);
                ObjectiveText.text = _achievement.description;
                ObjectiveShadowText.text = _achievement.description;
                if (_achievement.hasProgression)
                {
                    ProgressBar.gameObject.SetActive(true);
                    // The float cast avoids integer division: 3 of 10 gives a fill scale of 0.3,
                    // where integer math would give 0.
                    float newWidth = (float)_achievement.GetCurrentState() / _achievement.GetObjective();
                    ProgressFill.transform.localScale = new Vector3(newWidth, ProgressFill.transform.localScale.y, ProgressFill.transform.localScale.z);
                    // Shown as text such as '3/10', the same on the label and its shadow.
                    Progresstext.text = _achievement.GetCurrentState() + "/" + _achievement.GetObjective();
                    ProgressShadowText.text = _achievement.GetCurrentState() + "/" + _achievement.GetObjective();
                }
                else
                {
                    ProgressBar.gameObject.SetActive(false);
                }
            }

            //Set Locked Material
            if (Skin.unlocked == false)
            {
                // Needs a SkinModel component on the prefab. Each renderer keeps its material
                // count, but every slot gets LockedMaterial. Because Refresh builds a fresh model,
                // the prefab's materials come back once the skin is unlocked.
                foreach (Renderer renderer in model.GetComponent<SkinModel>().Renderers)
                {
                    Material[] newMat = new Material[renderer.materials.Length];
                    for (int i = 0; i < newMat.Length; i++)
                    {
                        newMat[i] = LockedMaterial;
                    }
                    renderer.materials = newMat;
                }
            }
            initialized = true;
        }
    }

    public void Refresh()
    {
        SetData();
    }

    private float GetZForSkin(string skinId)
    {
        // Per-skin Z offset for the model inside SkinContainer; any id not listed falls back to 0.
        switch (skinId)
        {
            case "BOAT2":
                return -0.5f;

            case "FISHINGBOAT":
                return -1.25f;

            case "ICEBREAKER":
                return -3.5f;

            case "YACHT":
                return -1f;

            case "POLICE":
                return -1f;

            case "LUMBERSHIP":
                return -3f;

            case "SAILBOAT":
                return -1f;

            case "SHARK":
                return -1f;

            case "SURFER":
                return -3f;

            case "TITANIC":
                return -5.5f;

            case "ICEBLOCK":
                return -0.5f;

            default:
                return 0;
        }
    }
}
