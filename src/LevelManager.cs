using UnityEngine;

/// <summary>
/// Lays the water sections one after another along x, ahead of the boat, and in the level cohorts
/// fills the level bar with the distance travelled and moves on to the next level at its end.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static LevelManager instance;

    // A water section: tagged "Wave", with a BoxCollider whose size.x is its length.
    public GameObject WavePrefab;
    public Transform Player;
    public int StartWaves = 3;
    public float LevelLength = 300f;

    private Transform lastWave;
    private int currentLevel;
    private float startX;
    private bool levelComplete;

    void Awake()
    {
        instance = this;
        currentLevel = PlayerPrefs.GetInt("CURRENT_LEVEL", 0);
    }

    void Start()
    {
        for (int i = 0; i < StartWaves; i++)
        {
            GenerateNewWave();
        }
        startX = Player.position.x;

        if (IsLevels())
        {
            UIManager.instance.UpdateLevelDisplay(currentLevel);
        }
    }

    void Update()
    {
        // One more section whenever the boat reaches the last one.
        if (Player.position.x > lastWave.position.x - GetWaveLength())
        {
            GenerateNewWave();
        }

        if (IsLevels() && !levelComplete && Player.position.x > startX)
        {
            UIManager.instance.UpdateLevelBar((Player.position.x - startX) / LevelLength);
            if (Player.position.x - startX >= LevelLength)
            {
                levelComplete = true;
                UIManager.instance.PopLevelComplete();
                currentLevel++;
                PlayerPrefs.SetInt("CURRENT_LEVEL", currentLevel);
                UIManager.instance.UpdateLevelDisplay(currentLevel);
            }
        }
    }

    private bool IsLevels()
    {
        return DalmevanSauce.GetPlayerCohort() == "LEVELS" || DalmevanSauce.GetPlayerCohort() == "LEVELS_FAKE_INCREMENTAL";
    }

    private float GetWaveLength()
    {
        return WavePrefab.GetComponent<BoxCollider>().size.x * WavePrefab.transform.localScale.x;
    }

    /// <summary>
    /// Puts the next section right after the last one, the first at this object's position.
    /// </summary>
    public void GenerateNewWave()
    {
        GameObject wave = Instantiate(WavePrefab, transform);
        wave.transform.position = lastWave == null ? transform.position : lastWave.position + Vector3.right * GetWaveLength();
        lastWave = wave.transform;
    }
}
