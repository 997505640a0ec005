/// <summary>
/// An enum with no named values; Program casts integers into it.
/// </summary>
public enum ScopeTag { }
