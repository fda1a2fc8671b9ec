/// <summary>
/// Helpers and shared state of the game: the guide's progress, the battle's seats and fish.
/// </summary>
public class FishingUtility
{
    /// <summary>
    /// The new player guide's step; 999 or more means the guide is finished.
    /// </summary>
    public static int guideProgress;
}
