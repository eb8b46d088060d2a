/*
 * Extension methods on Vector2 for coordinate conversion, component-wise arithmetic, offsets,
 * direction, angle, distance and logging. Vector2 is a struct, so each method works on a copy and
 * returns a new value without changing the caller's vector.
 */
using System;
using UnityEngine;

public static class XVector2Extension
{
    public static Vector2 ToScreenCoordinatePosition(this Vector2 thisVector)
    {
        return XScreenCoordinate2D.WorldToScreenCoordinatePosition(thisVector);
    }

    public static Vector2 ToWorldCoordinatePosition(this Vector2 thisVector)
    {
        return XScreenCoordinate2D.ScreenToWorldCoordinatePosition(thisVector);
    }

    public static Vector3 ToVector3(this Vector2 thisVector)
    {
        return XVector3Helper.Create(thisVector.x, thisVector.y, 0f);
    }

    public static Vector2 Random(this Vector2 thisVector)
    {
        return XRandomHelper.Random(thisVector);
    }

    public static Vector2 Multiply(this Vector2 thisVector, Vector2 multiplier)
    {
        return new Vector2(thisVector.x * multiplier.x, thisVector.y * multiplier.y);
    }

    public static Vector2 Divide(this Vector2 thisVector, Vector2 divider)
    {
        // Under float rules, a zero component in divider gives infinity or NaN in that component
        // rather than an exception.
        return new Vector2(thisVector.x / divider.x, thisVector.y / divider.y);
    }

    public static Vector2 MoveX(this Vector2 thisVector, float value)
    {
        Vector2 result = thisVector;
        result.x += value;
        return result;
    }

    public static Vector2 MoveY(this Vector2 thisVector, float value)
    {
        Vector2 result = thisVector;
        result.y += value;
        return result;
    }

    public static Vector2 Move(this Vector2 thisVector, float x, float y)
    {
        Vector2 result = thisVector;
        result.x += x;
        result.y += y;
        return result;
    }

    /// <summary>
    /// Directions the vector.
    /// to에서 thisVector을 뺀 방향벡터, 즉 this좌표에서 to방향으로 진행하는 방향벡터
    /// </summary>
    public static Vector2 DirectionVector(this Vector2 thisVector, Vector2 to)
    {
        return (to - thisVector).normalized;
    }

    public static float Angle(this Vector2 thisVector)
    {
        // Normalizing leaves the angle unchanged; a zero vector normalizes to zero, and Atan2(0,
        // 0) gives 0.
        Vector2 v = thisVector.normalized;
        float result = Mathf.Atan2(v.y, v.x)
           * Mathf.Rad2Deg;

        // Atan2 returns -180 to 180 degrees, and negatives are shifted so the result falls in [0,
        // 360); for example, (0, -1) gives -90, which is returned as 270.
        if (result < 0)
        {
            result = 360 + result;
        }

        return result;
    }

    public static float Angle(this Vector2 thisVector, Vector2 to)
    {
        // Measured counterclockwise from +x, from this point toward to; for example, from (1, 1)
        // to (1, 3) gives 90.
        Vector2 direction = thisVector.DirectionVector(to);
        return direction.Angle();
    }
   
    public static double Distance(this Vector2 thisVector, Vector2 destination)
    {
        Vector2 a = destination - thisVector;
        // Euclidean distance returned as a double; for example, (0, 0) to (3, 4) gives 5.
        return Math.Sqrt(a.x * a.x + a.y * a.y);
    }

    public static void Log(this Vector2 thisVector)
    {
        Debug.Log(thisVector);
    }

    public static void Log(this Vector2 thisVector, string tag)
    {
        Debug.Log(tag + thisVector.ToString());
    }
}
