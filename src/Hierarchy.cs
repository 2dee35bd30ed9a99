using UnityEngine;

public static class Hierarchy
{
    /// <summary>
    /// The T on the GameObject tagged with T's class name, or null when there is none.
    /// </summary>
    public static T GetComponentWithTag<T>() where T : Component
    {
        GameObject tagged = GameObject.FindWithTag(typeof(T).Name);
        if (tagged == null)
        {
            return null;
        }
        return tagged.GetComponent<T>();
    }
}
