/*
 * Integer 2D point that can serialize itself to an XMemoryStream. It provides value-style
 * equality, add and subtract operators, Euclidean distance and a "( x , y )" text form. Unlike
 * Vector2 it is a class, so Duplicate is how to get an independent copy.
 */
using System;
using UnityEngine;

public class XVector2Int : IXMemoryStream
{
    public int x;
    public int y;

    public XVector2Int()
    {
        this.x = 0;
        this.y = 0;
    }

    public XVector2Int(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public int width
    {
        get
        {
            return this.x;
        }
    }

    public int height
    {
        get
        {
            return this.y;
        }
    }

    public XVector2Int Duplicate()
    {
        return new XVector2Int(x, y);
    }

    public override bool Equals(object o)
    {
        try
        {
            // Casting an object of another type throws, and the catch turns that into false.
            return this == (XVector2Int)o;
        }
        catch
        {
            return false;
        }
    }

    public override int GetHashCode()
    {
        // The hash is x + y, so equal points hash equally, and points with the same sum, such as
        // (1, 2) and (2, 1), also share a hash.
        return this.x + this.y;
    }

    public override string ToString()
    {
        string ret = string.Empty;
        ret = ret.Append("( ").Append(this.x.ToString()).Append(" , ").Append(this.y.ToString()).Append(" )");
        return ret;
    }

    public double Distance(XVector2Int destination)
    {
        int x = this.x - destination.x;
        int y = this.y - destination.y;
        // For example, (0, 0) to (3, 4) gives 9 + 16 = 25, whose square root is 5.
        double d = x * x + y * y;
        return Math.Sqrt(d);
    }

    public void WriteTo(XMemoryStream memoryStream)
    {
        // x is written before y, and ReadFrom reads them back in the same order.
        memoryStream.Write(this.x);
        memoryStream.Write(this.y);
    }

    public void ReadFrom(XMemoryStream memoryStream)
    {
        this.x = memoryStream.ReadInt();
        this.y = memoryStream.ReadInt();
    }

    public static XVector2Int operator +(XVector2Int a, XVector2Int b)
    {
        return new XVector2Int(a.x + b.x, a.y + b.y);
    }

    public static XVector2Int operator -(XVector2Int a, XVector2Int b)
    {
        return new XVector2Int(a.x - b.x, a.y - b.y);
    }

    public static bool operator ==(XVector2Int a, XVector2Int b)
    {
        return a.x == b.x && a.y == b.y;
    }

    public static bool operator !=(XVector2Int a, XVector2Int b)
    {
        return !(a == b);
    }
}
