using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs a game: fuel, score and its multiplier, the best score, the second chance after a crash
/// and the end of the run, which reloads the scene for the next one.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public Camera GameCamera;
    public Player Player;

    // Full fuel at fuel level 1; each level adds 10%, as the shop label shows.
    public float BaseFuel = 100f;
    public float PerfectRefill = 20f;

    public int ScoreMultiplier = 1;
    public int BestScore;
    public bool WatchedRv;

    private float fuel;
    private float maxFuel;
    private float score;
    private bool isRunning;
    private float lastX;

    public float Fuel
    {
        get
        {
            return fuel;
        }
        set
        {
            fuel = Mathf.Clamp(value, 0f, maxFuel);
            UIManager.instance.UpdateFuel(fuel, maxFuel);
        }
    }

    void Awake()
    {
        instance = this;
        BestScore = PlayerPrefs.GetInt("BEST_SCORE", 0);
    }

    void Start()
    {
        FillFuel();
        UIManager.instance.UpdateBestScore(BestScore);
    }

    void Update()
    {
        // Score grows with the distance travelled along x, times the multiplier; lastX is the
        // furthest point reached, so drifting back and forth again counts once.
        if (isRunning && Player.transform.position.x > lastX)
        {
            score += (Player.transform.position.x - lastX) * ScoreMultiplier;
            lastX = Player.transform.position.x;
            ShowScore();
        }
    }

    /// <summary>
    /// Full fuel for the current fuel level, which the shop may have raised since the last fill.
    /// </summary>
    private void FillFuel()
    {
        maxFuel = BaseFuel * GetLevelPercent(IncrementalManager.instance.GetLevelFuel());
        Fuel = maxFuel;
    }

    /// <summary>
    /// 100% at level 1, plus 10% a level: level 5 gives 1.4.
    /// </summary>
    private float GetLevelPercent(int level)
    {
        return ((level - 1) * 10 + 100) / 100f;
    }

    public void Launch()
    {
        isRunning = true;
        lastX = Player.transform.position.x;
        FillFuel();
        Player.Acceleration *= GetLevelPercent(IncrementalManager.instance.GetLevelSpeed());

        AchievementManager.instance.IncrementPersistentData(AchievementKeys.GamePlayed, 1);
        // Each skin counts once towards PlayedSkins, on its first run.
        string playedSkinKey = "PLAYED_SKIN_" + InventoryManager.instance.GetCurrentSkin().id;
        if (!PlayerPrefs.HasKey(playedSkinKey))
        {
            PlayerPrefs.SetInt(playedSkinKey, 1);
            AchievementManager.instance.IncrementPersistentData(AchievementKeys.PlayedSkins, 1);
        }
    }

    public void IncrementScore(int points)
    {
        score += points;
        ShowScore();
    }

    private void ShowScore()
    {
        UIManager.instance.UpdateScore((int)score);
        AchievementManager.instance.SetTemporaryData(AchievementKeys.GameScore, (int)score);
    }

    public void TriggerPerfect()
    {
        ScoreMultiplier++;
        Fuel += PerfectRefill;
        UIManager.instance.UpdatePerfect(PerfectRefill);
    }

    public void ResetMultiplier()
    {
        ScoreMultiplier = 1;
    }

    /// <summary>
    /// Holds the run while the game-over screen offers a rewarded video.
    /// </summary>
    public void PlayerCrashed()
    {
        isRunning = false;
    }

    /// <summary>
    /// The game-over screen's continue button: once the video is watched, the boat is put back
    /// with full fuel and the multiplier back at 1.
    /// </summary>
    public void Continue()
    {
        DalmevanSauce.ShowRewardedVideo(watched =>
        {
            if (watched)
            {
                WatchedRv = true;
                UIManager.instance.HideGameOver();
                Fuel = maxFuel;
                Player.RVResetBoat();
                ResetMultiplier();
                lastX = Player.transform.position.x;
                isRunning = true;
            }
        });
    }

    /// <summary>
    /// Ends the run (the replay button, or a second end): saves and reports the best score, adds
    /// the score to AllTimeScore and loads the scene again.
    /// </summary>
    public void Lose()
    {
        isRunning = false;
        if ((int)score > BestScore)
        {
            BestScore = (int)score;
            PlayerPrefs.SetInt("BEST_SCORE", BestScore);
            UIManager.instance.UpdateBestScore(BestScore);
            SocialPlatformManager.instance.RegisterScore(BestScore);
        }
        AchievementManager.instance.IncrementPersistentData(AchievementKeys.AllTimeScore, (int)score);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
