using UnityEngine;

public static class GameObjectExtensions
{
    /// <summary>
    /// The T on the first child, at any depth and active or not, named childName; null when there
    /// is none.
    /// </summary>
    public static T GetComponentInChildren<T>(this GameObject go, string childName) where T : Component
    {
        GameObject child = Util.GetGameObjectInChildren(go, childName);
        return child != null ? child.GetComponent<T>() : null;
    }
}
