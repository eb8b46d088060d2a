/*
 * Extension methods on Vector3 and Transform: direction, conversion to Vector2, copies and
 * offsets, rotation of a point about a pivot, and logging. The Vector3 methods return new values.
 * Only the Transform overloads of RotateAroundPivot change state, by assigning the rotated
 * position.
 */
using UnityEngine;

public static class XVector3Extension
{
    /// <summary>
    /// Directions the vector.
    ///  to에서 this를 뺀 방향벡터, 즉 this좌표에서 to방향으로 진행하는 방향벡터
    /// </summary>
    public static Vector3 DirectionVector(this Vector3 thisVector, Vector3 to)
    {
        return (to - thisVector).normalized;
    }

    public static Vector2 ToVector2(this Vector3 thisVector)
    {
        // The explicit conversion drops z.
        return (Vector2)thisVector;
    }

    public static Vector3 Clone(this Vector3 thisVector)
    {
        return XVector3Helper.Create(thisVector);
    }

    public static Vector3 Move(this Vector3 thisVector, float moveX, float moveY, float moveZ)
    {
        return XVector3Helper.Create(thisVector.x + moveX, thisVector.y + moveY, thisVector.z + moveZ);
    }

    public static Vector3 MoveX(this Vector3 thisVector, float value)
    {
        Vector3 result = thisVector;
        result.x += value;
        return result;
    }

    public static Vector3 MoveY(this Vector3 thisVector, float value)
    {
        Vector3 result = thisVector;
        result.y += value;
        return result;
    }

    public static Vector3 MoveZ(this Vector3 thisVector, float value)
    {
        Vector3 result = thisVector;
        result.z += value;
        return result;
    }
        
    public static Vector3 RotateAroundPivot(this Vector3 Point, Vector3 Pivot, Quaternion Angle)
    {
        //Translate to pivot 
        //Rotate
        //Translate back
        return Angle * (Point - Pivot) + Pivot;
    }

    public static Vector3 RotateAroundPivot(this Vector3 Point, Vector3 Pivot, Vector3 Euler)
    {
        // Quaternion.Euler takes the angles in degrees.
        return RotateAroundPivot(Point, Pivot, Quaternion.Euler(Euler));
    }

    public static void RotateAroundPivot(this Transform Me, Vector3 Pivot, Quaternion Angle)
    {
        // Only the position changes; the Transform's own rotation is left as it is.
        Me.position = RotateAroundPivot(Me.position, Pivot, Angle);
    }

    public static void RotateAroundPivot(this Transform Me, Vector3 Pivot, Vector3 Euler)
    {
        Me.position = RotateAroundPivot(Me.position, Pivot, Quaternion.Euler(Euler));
    }

    public static void Log(this Vector3 thisVector)
    {
        Debug.Log(thisVector);
    }

    public static void Log(this Vector3 thisVector, string tag)
    {
        Debug.Log(tag + thisVector.ToString());
    }
}
