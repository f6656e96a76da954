/*
 * Holds the debug settings: sky and fog colors, perfect-mode flags, the UI and scenery toggles,
 * fog, and camera field of view and rotation. Start loads each setting from PlayerPrefs, applies
 * it to the camera and render settings and mirrors it on UIManager's debug controls. Each public
 * setter takes a value or text, updates its field, applies the change and saves it, so the next
 * launch restores it. Other scripts read the fields through the static instance set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DebugManager : MonoBehaviour
{
    public static DebugManager instance;

    /// <summary>
    /// DebugBckg reads this together with CustomBackGround.
    /// </summary>
    public bool IsDebug = true;
    /// <summary>
    /// Hex color without the '#', which is added before parsing, e.g. 'FF8800' is parsed as
    /// '#FF8800'.
    /// </summary>
    public string BackgroundColor;
    /// <summary>
    /// True only while a non-empty background hex is set.
    /// </summary>
    public bool CustomBackGround;
    public bool CanPerfect = true;
    public bool AlwaysPerfect = false;
    public bool UIEnabled = true;
    public bool RiverOnly;
    public bool FogEnabled = true;
    public string FogColor;
    /// <summary>
    /// These camera defaults match the fallbacks that Start passes to PlayerPrefs.GetFloat.
    /// </summary>
    public float CameraFoV = 60;
    public float CameraRotationX = 33;
    public float CameraRotationY = 77;
    public float CameraRotationZ = 0;
    /// <summary>
    /// Objects hidden by SetRiverOnly(true) and shown again by SetRiverOnly(false).
    /// </summary>
    public List<GameObject> Scenery;


    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        //Sky
        BackgroundColor = PlayerPrefs.GetString("DEBUG_BACKGROUND_COLOR", string.Empty);
        // An empty stored string means no custom sky, and the camera keeps its own color.
        if (BackgroundColor != string.Empty)
        {
            CustomBackGround = true;
            Color newColor;
            ColorUtility.TryParseHtmlString("#" + BackgroundColor, out newColor);
            Camera.main.backgroundColor = newColor;
        }
        else
        {
            CustomBackGround = false;
        }

        //Fog
        FogColor = PlayerPrefs.GetString("DEBUG_FOG_COLOR", string.Empty);
        if (FogColor != string.Empty) 
        {
            Color newColor;
            ColorUtility.TryParseHtmlString("#" + FogColor, out newColor);
            RenderSettings.fogColor = newColor;
        }

        //Can Perfect
        CanPerfect = PlayerPrefsX.GetBool("DEBUG_CAN_PERFECT", true);

        // Booleans are read through PlayerPrefsX, with the same defaults as the field
        // initialisers.
        AlwaysPerfect = PlayerPrefsX.GetBool("DEBUG_ALWAYS_PERFECT", false);

        UIEnabled = PlayerPrefsX.GetBool("DEBUG_UI_ENABLED", true);

        RiverOnly = PlayerPrefsX.GetBool("DEBUG_RIVER_ONLY", false);

        FogEnabled = PlayerPrefsX.GetBool("DEBUG_FOG_ENABLED", true);

        //Camera
        CameraFoV = PlayerPrefs.GetFloat("DEBUG_CAMERA_FOV", 60);
        CameraRotationX = PlayerPrefs.GetFloat("DEBUG_CAMERA_ROTATION_X", 33);
        CameraRotationY = PlayerPrefs.GetFloat("DEBUG_CAMERA_ROTATION_Y", 77);
        CameraRotationZ = PlayerPrefs.GetFloat("DEBUG_CAMERA_ROTATION_Z", 0);
        // The stored floats go back through the setters as text, and the setters apply them to
        // GameCamera and save them again. The setters accept whole numbers only, so a stored 33
        // round-trips as '33', while a value like 33.5 would be rejected and leave the camera
        // unchanged.
        SetCameraFoV(CameraFoV.ToString());
        SetCameraRotationX(CameraRotationX.ToString());
        SetCameraRotationY(CameraRotationY.ToString());
        SetCameraRotationZ(CameraRotationZ.ToString());

        // UI controls are synced only after the values are final.
        UIManager.instance.SetCameraFovText(CameraFoV);
        UIManager.instance.SetCameraRotation(CameraRotationX, CameraRotationY, CameraRotationZ);

        UIManager.instance.SetCanPerfectToggle(CanPerfect);
        UIManager.instance.SetAlwaysPerfectToggle(AlwaysPerfect);
        UIManager.instance.SetUIEnabledToggle(UIEnabled);
        UIManager.instance.SetRiverOnlyToggle(RiverOnly);
        UIManager.instance.SetFogEnabledToggle(FogEnabled);
        // Fog on or off is applied here at load; SetFog changes it at runtime.
        RenderSettings.fog = FogEnabled;

        if (IsDebug)
        {
            // In debug mode this also enables premium in the DalmevanSauce SDK.
            DalmevanSauce.EnablePremium();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// An empty code only clears CustomBackGround. The camera color and the saved key stay as they
    /// are, so the next Start brings the saved color back.
    /// </summary>
    public void SetCustomBackGround(string hexCode)
    {
        BackgroundColor = hexCode;
        if (hexCode != string.Empty)
        {
            CustomBackGround = true;
            Color newColor;
            ColorUtility.TryParseHtmlString("#" + hexCode, out newColor);
            Camera.main.backgroundColor = newColor;
            PlayerPrefs.SetString("DEBUG_BACKGROUND_COLOR", BackgroundColor);
        }
        else
        {
            CustomBackGround = false;
        }
    }

    /// <summary>
    /// An empty code leaves the current fog color and its saved key unchanged.
    /// </summary>
    public void SetFogColor(string hexCode)
    {
        FogColor = hexCode;
        if (hexCode != string.Empty)
        {
            Color newColor;
            ColorUtility.TryParseHtmlString("#" + hexCode, out newColor);
            RenderSettings.fogColor = newColor;
            PlayerPrefs.SetString("DEBUG_FOG_COLOR", FogColor);
        }
        else
        {
            CustomBackGround = false;
        }
    }

    public void SetCanPerfect(bool canPerfect)
    {
        CanPerfect = canPerfect;
        PlayerPrefsX.SetBool("DEBUG_CAN_PERFECT", CanPerfect);
    }

    public void SetAlwaysPerfect(bool alwaysPerfect)
    {
        AlwaysPerfect = alwaysPerfect;
        PlayerPrefsX.SetBool("DEBUG_ALWAYS_PERFECT", AlwaysPerfect);
    }

    public void SetUIEnabled(bool uiEnabled)
    {
        UIEnabled = uiEnabled;
        PlayerPrefsX.SetBool("DEBUG_UI_ENABLED", UIEnabled);
    }

    /// <summary>
    /// Hides every Scenery object when true and shows them when false. Start only loads this flag
    /// and sets the toggle.
    /// </summary>
    public void SetRiverOnly(bool riverOnly)
    {
        RiverOnly = riverOnly;
        PlayerPrefsX.SetBool("DEBUG_RIVER_ONLY", RiverOnly);
        foreach (GameObject go in Scenery)
        {
            go.SetActive(!riverOnly);
        }
    }

    /// <summary>
    /// Applies fog immediately and saves the flag for the next Start.
    /// </summary>
    public void SetFog(bool fog)
    {
        RenderSettings.fog = fog;
        FogEnabled = fog;
        PlayerPrefsX.SetBool("DEBUG_FOG_ENABLED", FogEnabled);
    }

    /// <summary>
    /// Text that does not parse as a double is ignored. For example, '1e6' parses to 1000000 and is
    /// passed to SetCoins.
    /// </summary>
    public void GiveGold(string newCoinsString)
    {
        double newCoins = 0;
        if (double.TryParse(newCoinsString, out newCoins) == true)
        {
            IncrementalManager.instance.SetCoins(newCoins);
        }
    }

    /// <summary>
    /// Deletes every PlayerPrefs key, not only the debug ones, then reloads the active scene so its
    /// components start again from defaults.
    /// </summary>
    public void ResetApp()
    {
        PlayerPrefs.DeleteAll();
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    public void UnlockSkins()
    {
        InventoryManager.instance.UnlockAllSkins();
    }

    /// <summary>
    /// Accepts whole numbers only: '70' sets 70, while '70.5' is rejected and nothing changes.
    /// </summary>
    public void SetCameraFoV(string fov)
    {
        int newFov;
        if (int.TryParse(fov, out newFov))
        {
            GameManager.instance.GameCamera.fieldOfView = newFov;
            CameraFoV = newFov;
            PlayerPrefs.SetFloat("DEBUG_CAMERA_FOV", newFov);
        }
    }

    public void SetCameraRotationX(string x)
    {
        int newValue;
        if (int.TryParse(x, out newValue))
        {
            // Only X changes; Y and Z are read back from the camera's current eulerAngles.
            GameManager.instance.GameCamera.transform.eulerAngles = new Vector3(newValue, GameManager.instance.GameCamera.transform.eulerAngles.y, GameManager.instance.GameCamera.transform.eulerAngles.z);
            CameraRotationX = newValue;
            PlayerPrefs.SetFloat("DEBUG_CAMERA_ROTATION_X", CameraRotationX);
        }
    }

    public void SetCameraRotationY(string y)
    {
        int newValue;
        if (int.TryParse(y, out newValue))
        {
            // Only Y changes; X and Z are read back from the camera's current eulerAngles.
            GameManager.instance.GameCamera.transform.eulerAngles = new Vector3(GameManager.instance.GameCamera.transform.eulerAngles.x, newValue, GameManager.instance.GameCamera.transform.eulerAngles.z);
            CameraRotationY = newValue;
            PlayerPrefs.SetFloat("DEBUG_CAMERA_ROTATION_Y", CameraRotationY);
        }
    }

    public void SetCameraRotationZ(string z)
    {
        int newValue;
        if (int.TryParse(z, out newValue))
        {
            // Only Z changes; X and Y are read back from the camera's current eulerAngles.
            GameManager.instance.GameCamera.transform.eulerAngles = new Vector3(GameManager.instance.GameCamera.transform.eulerAngles.x, GameManager.instance.GameCamera.transform.eulerAngles.y, newValue);
            CameraRotationZ = newValue;
            PlayerPrefs.SetFloat("DEBUG_CAMERA_ROTATION_Z", CameraRotationZ);
        }
    }
}
