/*
 * A rectangle kept as a corner position and a size, whose center is that corner plus half the
 * size.
 */
using UnityEngine;

public class XRect2D
{
    public Vector2 position;
    public Vector2 size;

    public XRect2D(float x, float y, float width, float height)
    {
        this.position = XVector2Helper.Create(x, y);
        this.size = XVector2Helper.Create(width, height);
    }

    public Vector2 Center()
    {
        return this.position + this.size / 2f;
    }
}
