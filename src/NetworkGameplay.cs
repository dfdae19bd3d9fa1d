/// <summary>
/// The match's shared results.
/// </summary>
public static class NetworkGameplay
{
    /// <summary>
    /// The player's final rank, set when a match ends.
    /// </summary>
    public static int EndgameRanked;
}
