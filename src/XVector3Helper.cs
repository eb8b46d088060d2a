/*
 * Factory for Vector3 values from components, from another vector, or from one value on all axes.
 * The no-argument Create gives (1, 1, 1) rather than zero.
 */
using UnityEngine;

public class XVector3Helper
{
    public static Vector3 Create()
    {
        return Create(1f, 1f, 1f);
    }

    public static Vector3 Create(float x, float y, float z)
    {
        Vector3 v = new Vector3();
        v.Set(x, y, z);
        return v;
    }

    public static Vector3 Create(Vector3 vector)
    {
        return Create(vector.x, vector.y, vector.z);
    }

    public static Vector3 Create(float value)
    {
        return Create(value, value, value);
    }
}
