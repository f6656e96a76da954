// Stand-in for the publisher's DalmevanSauce SDK (ads, cohorts, GDPR, cross-promo, premium): an
// ad service, not rebuilt. The cohort comes from the DALMEVAN_COHORT environment variable; a
// rewarded video is always there and always watched; premium answers unpaid.
using System;

public static class DalmevanSauce
{
    static bool premium;

    public static string GetPlayerCohort() => Environment.GetEnvironmentVariable("DALMEVAN_COHORT") ?? "";

    public static bool IsRewardedVideoAvailable() => true;

    public static void ShowRewardedVideo(Action<bool> onClosed)
    {
        Console.WriteLine("DalmevanSauce: rewarded video watched");
        onClosed(true);
    }

    public static bool IsPremium() => premium;

    /// <summary>Only a test's own call: the store is not here, so nothing else may set premium.</summary>
    public static void SetPremiumForTest(bool value) => premium = value;

    /// <summary>Does not change what IsPremium answers.</summary>
    public static void EnablePremium() { }

    public static void RequestGdprApplicability(Action<bool> callback) => callback(true);

    public static void ShowGDPRSettings(Action onClosed) => Console.WriteLine("DalmevanSauce: GDPR settings shown");

    public static void ShowCrossPromo(Action onShown, Action onClosed) => Console.WriteLine("DalmevanSauce: cross-promo shown");

    public static void HideCrossPromo() => Console.WriteLine("DalmevanSauce: cross-promo hidden");

    public static void OnGameStarted() => Console.WriteLine("DalmevanSauce: game started");
}

public static class DalmevanLog
{
    public static void Log(string tag, string message) => Console.WriteLine("[" + tag + "] " + message);
}
