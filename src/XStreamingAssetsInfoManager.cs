using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Files shipped under Application.streamingAssetsPath.
/// </summary>
public class XStreamingAssetsInfoManager : XSingletonMonoObject<XStreamingAssetsInfoManager>
{
    public XMemoryStream LoadFile(string fileName)
    {
        XMemoryStream memoryStream = new XMemoryStream();
        memoryStream.Write(File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, fileName)));
        memoryStream.Position = 0;
        return memoryStream;
    }

    /// <summary>
    /// The names of the map files, in name order.
    /// </summary>
    public List<string> MapFileNameList()
    {
        return Directory.GetFiles(Application.streamingAssetsPath, "*.map").Select(Path.GetFileName).OrderBy(name => name).ToList();
    }
}
