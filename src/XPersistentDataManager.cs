/*
 * Saves, loads, checks and deletes files named relative to the app's persistent data folder. Load
 * wraps the file's bytes in an XMemoryStream rewound to the start so the caller can read at once,
 * and Save writes the stream's whole contents whatever its position.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// Files under Application.persistentDataPath.
/// </summary>
public static class XPersistentDataManager
{
    private static string FilePath(string fileName)
    {
        return Path.Combine(Application.persistentDataPath, fileName);
    }

    public static bool Exists(string fileName)
    {
        return File.Exists(FilePath(fileName));
    }

    public static void Remove(string fileName)
    {
        File.Delete(FilePath(fileName));
    }

    public static XMemoryStream Load(string fileName)
    {
        XMemoryStream memoryStream = new XMemoryStream();
        memoryStream.Write(File.ReadAllBytes(FilePath(fileName)));
        memoryStream.Position = 0;
        return memoryStream;
    }

    public static void Save(XMemoryStream memoryStream, string fileName)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllBytes(FilePath(fileName), memoryStream.ToArray());
    }
}
