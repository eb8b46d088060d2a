/// <summary>
/// Plain record of one map's file name, display name and size.
/// </summary>
public class MapFileInfo
{
    public string fileName;
    public string mapName;
    public XVector2Int mapSize;

    public MapFileInfo()
    {

    }
}
