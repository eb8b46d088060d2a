/*
 * Factory for Vector2 values: zero, explicit x and y, or one value on both axes, as used to park
 * panels at (-10000, -10000).
 */
using UnityEngine;

public class XVector2Helper
{
    public static Vector2 Create()
    {
        return Create(0f, 0f);
    }

    public static Vector2 Create(float x, float y)
    {
        Vector2 v = new Vector2();
        v.Set(x, y);
        return v;
    }

    public static Vector2 Create(float value)
    {
        return Create(value, value);
    }
}
