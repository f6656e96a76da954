/*
 * Gives a UI button a pressed look by moving its graphic between two anchored offsets, and sets
 * the graphic's Image color to BaseColor on enable and DisabledColor on disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomButton : MonoBehaviour
{
    [SerializeField]
    public EditorReferences references = new EditorReferences();

    [System.Serializable]
    public class EditorReferences
    {
        public Button button;
        public RectTransform buttonTransform;
        public Vector2 upPosition = new Vector2(0, 16);
        public Vector2 downPosition = new Vector2(0, 9);
        public Color BaseColor;
        public Color DisabledColor;
    }

    void OnEnable()
    {
        references.buttonTransform.GetComponent<Image>().color = references.BaseColor;
    }

    void OnDisable()
    {
        // Resets the graphic to upPosition first, so a button disabled while held down does not
        // stay sunk.
        CALLBACK_BUTTON_ReleasePress();

        references.buttonTransform.GetComponent<Image>().color = references.DisabledColor;
    }

    public void CALLBACK_BUTTON_Press()
    {
        // A non-interactable button keeps its graphic at upPosition.
        if (!references.button.interactable)
            return;

        references.buttonTransform.anchoredPosition = references.downPosition;
    }

    public void CALLBACK_BUTTON_ReleasePress()
    {
        references.buttonTransform.GetComponent<RectTransform>().anchoredPosition = references.upPosition;
    }
}
