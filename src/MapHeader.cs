/*
 * Stores a map's name, nation count and size. ReadFrom reads back the same version-then-fields
 * order WriteTo writes, and MapController reads the header first to size its tile grid.
 */
using System;

public class MapHeader : IXMemoryStream
{
    private int Version = 1;

    public string mapName;
    public int nationCount;
    public XVector2Int mapSize;

    public void WriteTo(XMemoryStream memoryStream)
    {
        memoryStream.Write(Version);
        memoryStream.Write(this.mapName);
        memoryStream.Write(this.nationCount);
        memoryStream.Write(this.mapSize);
    }

    public void ReadFrom(XMemoryStream memoryStream)
    {
        int version = memoryStream.ReadInt();
        this.mapName = memoryStream.ReadString();
        this.nationCount = memoryStream.ReadInt();
        this.mapSize = memoryStream.ReadIXMemoryStreamInterface<XVector2Int>();
    }
}
