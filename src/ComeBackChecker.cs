/*
 * Keeps a UTC timestamp of the last launch or resume in PlayerPrefs. When at least one whole day
 * has passed since that stamp, it adds 1 to the ConsecutiveDays achievement data. Start, regaining
 * focus and resuming each run the same check and then overwrite the stamp, so a Start followed by
 * a focus event in the same launch counts at most once.
 */
using UnityEngine;

public class ComeBackChecker : MonoBehaviour
{
    public const string PLAYER_PREFS_LAST_CONNECTION = "PLAYER_PREFS_LAST_CONNECTION";
    // Start is called before the first frame update
    void Start()
    {
        if (PlayerPrefs.HasKey(PLAYER_PREFS_LAST_CONNECTION))
        {
            // Days truncates: a gap of 23 h 59 min gives 0, and a 3-day gap still adds only 1.
            int day = (System.DateTime.UtcNow - GetLastTime()).Days;
            if (day >= 1)
            {
                AchievementManager.instance.IncrementPersistentData(AchievementKeys.ConsecutiveDays, 1);
            }
        }
        // Rewritten after the check, so the next check measures from this moment.
        SetLastTime();
    }

    private System.DateTime GetLastTime()
    {
        // Falls back to the current time, which makes the difference 0. The stamp is written with
        // ToString and read with Parse, both in the current culture.
        return System.DateTime.Parse(PlayerPrefs.GetString(PLAYER_PREFS_LAST_CONNECTION, System.DateTime.UtcNow.ToString()));
    }

    private void SetLastTime()
    {
        PlayerPrefs.SetString(PLAYER_PREFS_LAST_CONNECTION, System.DateTime.UtcNow.ToString());
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            if (PlayerPrefs.HasKey(PLAYER_PREFS_LAST_CONNECTION))
            {
                int day = (System.DateTime.UtcNow - GetLastTime()).Days;
                if (day >= 1)
                {
                    AchievementManager.instance.IncrementPersistentData(AchievementKeys.ConsecutiveDays, 1);
                }
            }
            SetLastTime();
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            if (PlayerPrefs.HasKey(PLAYER_PREFS_LAST_CONNECTION))
            {
                int day = (System.DateTime.UtcNow - GetLastTime()).Days;
                if (day >= 1)
                {
                    AchievementManager.instance.IncrementPersistentData(AchievementKeys.ConsecutiveDays, 1);
                }
            }
            SetLastTime();
        }
    }
}
