/*
 * Holds the maps that share one player count: Add wraps a file name, display name and size in a
 * new MapFileInfo and appends it, keeping insertion order.
 */
using System.Collections.Generic;

public class MapFileGroup
{
    public int playerCount;

    public List<MapFileInfo> mapFileInfoList;

    public MapFileGroup(int playerCount)
    {
        this.playerCount = playerCount;
        mapFileInfoList = new List<MapFileInfo>();
    }

    public void Add(string mapFileName, string mapName, XVector2Int mapSize)
    {
        MapFileInfo mapFileInfo = new MapFileInfo();
        mapFileInfo.fileName = mapFileName;
        mapFileInfo.mapName = mapName;
        mapFileInfo.mapSize = mapSize;

        mapFileInfoList.Add(mapFileInfo);
    }
}
