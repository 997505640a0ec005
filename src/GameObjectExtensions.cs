using UnityEngine;

public static class GameObjectExtensions
{
    // True while the object has at least count children.
    public static bool HasChildren(this GameObject gameObject, int count)
    {
        return gameObject.transform.childCount >= count;
    }
}
