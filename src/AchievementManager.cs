/*
 * Keeps named events and integer achievement data for the scene through the static instance. Data
 * lives in two tiers: an in-memory dictionary and PlayerPrefs, both keyed by the AchievementKeys
 * value's name. Every Set and Increment method writes its value and then triggers the event of the
 * same name. Listeners registered with StartListening under that name are called after the value
 * is written. Awake must run before any static method, because they all go through instance and
 * its dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class AchievementManager : MonoBehaviour
{
    [SerializeField]
    public EditorReferences references = new EditorReferences();

    private List<Achievement> achievements = new List<Achievement>();

    /// <summary>
    /// Held in memory only and never written to PlayerPrefs; ResetTemporaryData empties it.
    /// </summary>
    private Dictionary<string, int> temporaryDataStore = new Dictionary<string, int>();

    public Dictionary<string, int> TemporaryDataStore
    {
        get
        {
            return temporaryDataStore;
        }
    }

    /// <summary>
    /// Set by Awake, so the most recently awakened manager wins; the static event methods use it.
    /// </summary>
    public static AchievementManager instance;

    private Dictionary<string, UnityEvent> eventDictionary;

    void Awake()
    {
        instance = this;
        if(eventDictionary == null)
        {
            eventDictionary = new Dictionary<string, UnityEvent>();
        }

        // Each prefab is cloned as a child, and GetAchievementForSkin searches these clones rather
        // than the prefabs.
        for (int i = 0; i < references.achievementPrefabs.Count; i++)
        {
            var clone = Instantiate(references.achievementPrefabs[i], transform);
            achievements.Add(clone);
        }
    }

    public Achievement GetAchievementForSkin(string skinId)
    {
        // Returns the first clone whose unlockableSkinId matches, or null when none does.
        return achievements.Find(a => a.unlockableSkinId == skinId);
    }

    #region Events

    public static void StartListening(string key, UnityAction listener)
    {
        UnityEvent thisEvent = null;
        // The first listener for a key creates its UnityEvent; later listeners are added to that
        // same event.
        if (instance.eventDictionary.TryGetValue(key, out thisEvent))
        {
            thisEvent.AddListener(listener);
        }
        else
        {
            thisEvent = new UnityEvent();
            thisEvent.AddListener(listener);
            instance.eventDictionary.Add(key, thisEvent);
        }
    }

    public static void StopListening(string key, UnityAction listener)
    {
        // A null key returns before the lookup, which would throw on a null key.
        if (key == null) return;
        UnityEvent thisEvent = null;
        if (instance.eventDictionary.TryGetValue(key, out thisEvent))
        {
            thisEvent.RemoveListener(listener);
        }
    }

    public static void TriggerEvent(string key)
    {
        UnityEvent thisEvent = null;
        // A key with no registered listener is ignored.
        if (instance.eventDictionary.TryGetValue(key, out thisEvent))
        {
            thisEvent.Invoke();
        }
    }

    #endregion

    #region Storing Data

    public int GetData(AchievementKeys key)
    {
        int tempData = 0;
        // A temporary value overrides the stored one, even a temporary 0: with temporary 3 and
        // PlayerPrefs 10 this returns 3.
        if (instance.temporaryDataStore.TryGetValue(key.ToString(), out tempData))
        {
            return tempData;
        }

        return PlayerPrefs.GetInt(key.ToString(), 0);
    }

    public void SetTemporaryData(AchievementKeys key, int newData)
    {
        instance.temporaryDataStore[key.ToString()] = newData;
        // The event fires after the write, so a listener calling GetData sees the new value.
        TriggerEvent(key.ToString());
    }

    public void IncrementTemporaryData(AchievementKeys key, int increment)
    {
        int tempData = 0;
        // A missing key counts as 0: increment 2 on an absent key stores 2, and a further
        // increment of 3 stores 5.
        if (instance.temporaryDataStore.TryGetValue(key.ToString(), out tempData))
        {
            tempData += increment;
        }
        else
        {
            tempData = increment;
        }

        TemporaryDataStore[key.ToString()] = tempData;
        TriggerEvent(key.ToString());
    }

    public void DeleteTemporaryData(AchievementKeys key)
    {
        int tempData = 0;
        if (instance.temporaryDataStore.TryGetValue(key.ToString(), out tempData))
        {
            // Removal triggers no event.
            instance.temporaryDataStore.Remove(key.ToString());
        }
    }

    public void ResetTemporaryData()
    {
        // Clearing triggers no events.
        instance.temporaryDataStore.Clear();
    }

    //Phần niày lưu PlayerPref
    public void SetPersistentData(AchievementKeys key, int newData)
    {
        PlayerPrefs.SetInt(key.ToString(), newData);
        TriggerEvent(key.ToString());
    }

    public void IncrementPersistentData(AchievementKeys key, int increment)
    {
        int tempData = PlayerPrefs.GetInt(key.ToString(), 0);
        // The value is read, added to and written back: stored 4 plus increment 1 saves 5.
        PlayerPrefs.SetInt(key.ToString(), tempData + increment);
        TriggerEvent(key.ToString());
    }


    public void DeletePersistentData(AchievementKeys key)
    {
        // No event fires, and GetData afterwards returns any temporary value or else 0.
        PlayerPrefs.DeleteKey(key.ToString());
    }

    #endregion


    [System.Serializable]
    public class EditorReferences
    {
        public List<Achievement> achievementPrefabs;
    }
}
