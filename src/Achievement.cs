using UnityEngine;

/// <summary>
/// An objective that unlocks a skin. Every counter event is checked: once the real state reaches
/// the objective while the skin is still locked, OnValidation runs.
/// </summary>
public abstract class Achievement : MonoBehaviour
{
    public string unlockableSkinId;
    public string description;
    public bool hasProgression;
    public int objective;

    void Start()
    {
        foreach (string key in System.Enum.GetNames(typeof(AchievementKeys)))
        {
            AchievementManager.StartListening(key, Check);
        }
        Check();
    }

    void OnDestroy()
    {
        foreach (string key in System.Enum.GetNames(typeof(AchievementKeys)))
        {
            AchievementManager.StopListening(key, Check);
        }
    }

    private void Check()
    {
        if (GetRealCurrentState() >= objective && InventoryManager.instance.GetSkin(unlockableSkinId) == null)
        {
            OnValidation();
        }
    }

    public int GetObjective()
    {
        return objective;
    }

    /// <summary>
    /// What the skin slot shows: the real state, not clamped to the objective.
    /// </summary>
    public int GetCurrentState()
    {
        return GetRealCurrentState();
    }

    public abstract int GetRealCurrentState();

    public abstract void OnValidation();
}
