using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Coins and the four upgrades bought with them (fuel, flip, speed, idle), saved in PlayerPrefs,
/// and the idle reward for the whole hours since the last visit.
/// </summary>
public class IncrementalManager : MonoBehaviour
{
    public static IncrementalManager instance;

    // Each upgrade costs its base at level 1, times CostGrowth for every level above.
    public double BaseCostFuel = 10;
    public double BaseCostFlip = 10;
    public double BaseCostSpeed = 10;
    public double BaseCostIdle = 10;
    public double CostGrowth = 1.5;

    public const string COINS = "COINS";
    public const string LAST_VISIT = "LAST_VISIT";

    private double coins;
    private double passiveReward;

    void Awake()
    {
        instance = this;
        coins = double.Parse(PlayerPrefs.GetString(COINS, "0"), CultureInfo.InvariantCulture);
    }

    void Start()
    {
        UIManager.instance.UpdateCoins(coins);

        // The idle income is paid for each whole hour away, from the second visit on.
        if (PlayerPrefs.HasKey(LAST_VISIT))
        {
            int hours = (int)(DateTime.UtcNow - DateTime.Parse(PlayerPrefs.GetString(LAST_VISIT), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind)).TotalHours;
            if (hours >= 1)
            {
                passiveReward = hours * GetCostIdle();
                UIManager.instance.ShowPassiveReward((float)passiveReward);
            }
        }
        PlayerPrefs.SetString(LAST_VISIT, DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// The reward popup's collect button.
    /// </summary>
    public void CollectPassiveReward()
    {
        IncrementCoins(passiveReward);
        passiveReward = 0;
        UIManager.instance.HidePassiveReward();
    }

    public void IncrementCoins(double amount)
    {
        SetCoins(coins + amount);
    }

    public void SetCoins(double newCoins)
    {
        coins = newCoins;
        PlayerPrefs.SetString(COINS, coins.ToString("R", CultureInfo.InvariantCulture));
        UIManager.instance.UpdateCoins(coins);
        // The shop's buttons follow the coins.
        UIManager.instance.UpdateMenu();
    }

    public int GetLevelFuel() { return PlayerPrefs.GetInt("LEVEL_FUEL", 1); }
    public int GetLevelFlip() { return PlayerPrefs.GetInt("LEVEL_FLIP", 1); }
    public int GetLevelSpeed() { return PlayerPrefs.GetInt("LEVEL_SPEED", 1); }
    public int GetLevelIdle() { return PlayerPrefs.GetInt("LEVEL_IDLE", 1); }

    public double GetCostFuel() { return BaseCostFuel * Math.Pow(CostGrowth, GetLevelFuel() - 1); }
    public double GetCostFlip() { return BaseCostFlip * Math.Pow(CostGrowth, GetLevelFlip() - 1); }
    public double GetCostSpeed() { return BaseCostSpeed * Math.Pow(CostGrowth, GetLevelSpeed() - 1); }
    public double GetCostIdle() { return BaseCostIdle * Math.Pow(CostGrowth, GetLevelIdle() - 1); }

    public bool CanIncrementFuel() { return coins >= GetCostFuel(); }
    public bool CanIncrementFlip() { return coins >= GetCostFlip(); }
    public bool CanIncrementSpeed() { return coins >= GetCostSpeed(); }
    public bool CanIncrementIdle() { return coins >= GetCostIdle(); }

    public void IncrementFuel() { Buy(CanIncrementFuel(), GetCostFuel(), "LEVEL_FUEL", GetLevelFuel()); }
    public void IncrementFlip() { Buy(CanIncrementFlip(), GetCostFlip(), "LEVEL_FLIP", GetLevelFlip()); }
    public void IncrementSpeed() { Buy(CanIncrementSpeed(), GetCostSpeed(), "LEVEL_SPEED", GetLevelSpeed()); }
    public void IncrementIdle() { Buy(CanIncrementIdle(), GetCostIdle(), "LEVEL_IDLE", GetLevelIdle()); }

    /// <summary>
    /// Pays and raises the level only when the coins cover the cost; the shop then shows it.
    /// </summary>
    private void Buy(bool affordable, double cost, string levelKey, int level)
    {
        if (affordable)
        {
            PlayerPrefs.SetInt(levelKey, level + 1);
            SetCoins(coins - cost);
        }
    }
}
