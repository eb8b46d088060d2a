using UnityEngine;

public static class XRectTransformExtension
{
    /// <summary>
    /// Makes the transform a child of parent, keeping its local position and scale.
    /// </summary>
    public static void AttachTo(this Transform thisTransform, Transform parent)
    {
        thisTransform.SetParent(parent, false);
    }

    /// <summary>
    /// The rectangle on the screen.
    /// </summary>
    public static Rect RectScreenCoordinate(this RectTransform thisRectTransform)
    {
        Vector3[] corners = new Vector3[4];
        thisRectTransform.GetWorldCorners(corners);
        return new Rect(corners[0].x, corners[0].y, corners[2].x - corners[0].x, corners[2].y - corners[0].y);
    }

    public static bool Contains(this RectTransform thisRectTransform, Vector2 screenPosition)
    {
        return thisRectTransform.RectScreenCoordinate().Contains(screenPosition);
    }

    /// <summary>
    /// A screen position in this transform's own unscaled space, measured from its pivot.
    /// </summary>
    public static Vector2 PositionInTransformAsReferenceResolution(this RectTransform thisRectTransform, Vector3 position)
    {
        Vector3 offset = position - thisRectTransform.position;
        return XVector2Helper.Create(offset.x / thisRectTransform.lossyScale.x, offset.y / thisRectTransform.lossyScale.y);
    }

    /// <summary>
    /// A height in screen pixels as a size of this transform, which its parent's scale shrinks or
    /// grows.
    /// </summary>
    public static float LocalSizeHeight(this RectTransform thisRectTransform, float screenHeight)
    {
        return thisRectTransform.parent == null ? screenHeight : screenHeight / thisRectTransform.parent.lossyScale.y;
    }

    public static Vector2 LeftBottom(this Rect thisRect)
    {
        return thisRect.min;
    }

    public static Vector2 RightTop(this Rect thisRect)
    {
        return thisRect.max;
    }
}
