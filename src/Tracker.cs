/*
 * Holds one integer progress value that is either overwritten or accumulated, depending on
 * counterType. After each update it notifies subscribed handlers with its Name. CheckCondition
 * compares the value against a target.
 */
using UnityEngine;

public class Tracker : MonoBehaviour
{
    private event AchievementManager.TrackerEvent TrackerUpdated;
    
    int value = 0, initialValue = 0;
    public string Name;

    public ScopeTag Scope { get; private set; }
    public AchievementManager.TrackerType Type;
    CounterType counterType;

    public enum CounterType { SET, COUNTER };

    /// <summary>
    /// MonoBehaviours are normally made with AddComponent, which skips this constructor.
    /// </summary>
    public Tracker(string name, int initialValue, ScopeTag tag, AchievementManager.TrackerType type, CounterType counterType)
    {
        this.initialValue = initialValue;
        this.value = initialValue;
        this.Name = name;
        this.Scope = tag;
        this.Type = type;
        this.counterType = counterType;
    }

    /// <summary>
    /// True once value reaches target, e.g. value 5 meets target 5.
    /// </summary>
    public bool CheckCondition(int target)
    {
        return (value >= target);
    }

    public void UpdateTracker(int value)
    {
        // Unlike the public Type, counterType is set only by the constructor, so a tracker added
        // as a component keeps the default SET.
        switch (counterType)
        {
            case CounterType.SET:
                SetTracker(value);
                break;
            case CounterType.COUNTER:
                AddToTracker(value); //Add
                break;
            default:
                break;
        }
    }

    private void AddToTracker(int value)
    {
        this.value += value;

        TrackerUpdated?.Invoke(this.Name);
    }

    private void SetTracker(int value)
    {
        this.value = value;

        TrackerUpdated?.Invoke(this.Name);
    }

    /// <summary>
    /// Resets to initialValue, and notifies no subscribers.
    /// </summary>
    public void ResetTracker() { value = initialValue; }
    
    public void SubscribeToTrackerUpdates(AchievementManager.TrackerEvent e)
    {
        // Adding the same handler twice makes it run twice per update; each unsubscribe call
        // removes one copy.
        TrackerUpdated += e;
    }
    public void UnsubscribeFromTrackerUpdates(AchievementManager.TrackerEvent e)
    {
        TrackerUpdated -= e;
    }
}
