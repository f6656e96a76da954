using UnityEngine;

/// <summary>
/// Hides this backdrop once debug mode uses a custom background colour; it is never reactivated
/// here.
/// </summary>
public class DebugBckg : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (DebugManager.instance.IsDebug && DebugManager.instance.CustomBackGround)
        {
            gameObject.SetActive(false);
        }
    }
}
