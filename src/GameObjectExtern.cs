/*
 * Holds two extension classes. DateTimeExtern converts between DateTime and whole seconds counted
 * from a local-time 1970 epoch. GameObjectExtern clones an object under a parent and activates it,
 * or destroys every sibling of a transform.
 */
using UnityEngine;

public static class DateTimeExtern
{
    /// <summary>
    /// Midnight UTC on 1970-01-01, shown in the local zone that is in effect when the class
    /// initializes. In UTC+8 this is 08:00, so a local DateTime minus epoch gives real elapsed
    /// seconds. ToUnix drops the fractional part when casting.
    /// </summary>
    private static System.DateTime epoch = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
    public static int ToUnix(this System.DateTime time)
    {
        return (int)(time - epoch).TotalSeconds;
    }

    public static System.DateTime FromUnix(this int timeStamp)
    {
        // Seconds to ticks; for example, 60 becomes 600000000 ticks.
        long lTime = timeStamp * System.TimeSpan.TicksPerSecond;
        System.TimeSpan toNow = new System.TimeSpan(lTime);
        return epoch.Add(toNow);
    }
}

public static class GameObjectExtern
{
    public static GameObject Copy(this GameObject go, Transform parent = null)
    {
        if(parent == null)
        {
            parent = go.transform.parent;
        }
        if (parent == null)
        {
            LogManager.DebugLogError("Copy找不到父节点");
            return null;
        }
        try
        {
            go = GameObject.Instantiate(go);
        }
        catch
        {
            LogManager.DebugLog(go.name);
        }
        // worldPositionStays is false, so the clone keeps the source's local position, rotation
        // and scale under the new parent. It is activated even when the source was inactive.
        go.transform.SetParent(parent, false);
        go.SetActive(true);
        return go;
    }

    public static void ClearBrother(this Transform self)
    {
        // Destroy takes effect at the end of the frame, so this loop still visits every child, and
        // self is the only one kept.
        foreach(Transform o in self.parent)
        {
            if (o == self)
            {
                continue;
            }
            GameObject.Destroy(o.gameObject);
        }
    }
}
