/// <summary>
/// Holds the tracker callback delegate and an empty tracker-type enum.
/// </summary>
public class AchievementManager
{
    public delegate void TrackerEvent(string name);

    public enum TrackerType { }
}
