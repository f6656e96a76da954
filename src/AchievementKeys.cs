/// <summary>
/// Declares ten keys whose implicit int values run 0 to 9 in order, so reordering renumbers them.
/// </summary>
public enum AchievementKeys
{
    AllTimeScore,
    GameScore,
    ConsecutiveDays,
    GamePlayed,
    PlayedSkins,
    UnlockedSkins,
    AllTimeFlipCount,
    GameFlipCount,
    CrashCount,
    Example
}
