/*
 * Sorts map entries into MapFileGroup buckets keyed by player count, creating a bucket the first
 * time a count appears, so list order follows the first appearance of each count.
 */
using System.Collections.Generic;

public class MapFileGroupManager
{
    public List<MapFileGroup> fileGroupList;

    public MapFileGroupManager()
    {
        fileGroupList = new List<MapFileGroup>();
    }

    /// <summary>
    /// Add never checks for a repeated file name, so adding one twice stores two entries.
    /// </summary>
    public void Add(int playerCount, string mapFileName, string mapName, XVector2Int mapSize)
    {
        MapFileGroup mapFileGroup = GetMapFileGroup(playerCount);

        if (mapFileGroup == null)
        {
            mapFileGroup = new MapFileGroup(playerCount);
            fileGroupList.Add(mapFileGroup);
        }

        mapFileGroup.Add(mapFileName, mapName, mapSize);
    }

    /// <summary>
    /// Linear search; returns null when no group has that count.
    /// </summary>
    public MapFileGroup GetMapFileGroup(int playerCount)
    {
        foreach (MapFileGroup fileGroup in fileGroupList)
        {
            if (fileGroup.playerCount == playerCount)
                return fileGroup;
        }

        return null;
    }
}
