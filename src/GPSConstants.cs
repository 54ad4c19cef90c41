/// <summary>
/// Leaderboard identifier strings for the arcade and classic modes.
/// </summary>
public static class GPSConstants
{
    public const string leaderboard_arcade_mode  = "YOUR_ARCADE_LEADERBOARD_ID";
    public const string leaderboard_classic_mode = "YOUR_CLASSIC_LEADERBOARD_ID";
}
