using UnityEngine;

public static class XRandomHelper
{
    /// <summary>
    /// A point between zero and the given vector on each axis.
    /// </summary>
    public static Vector2 Random(Vector2 range)
    {
        return XVector2Helper.Create(UnityEngine.Random.Range(0f, range.x), UnityEngine.Random.Range(0f, range.y));
    }
}
