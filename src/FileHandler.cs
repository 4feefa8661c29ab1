using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Keeps a list as a JSON file under Application.persistentDataPath, in JsonHelper's {"Items":[...]}
/// form.
/// </summary>
public static class FileHandler
{
    public static void SaveToJSON<T>(List<T> toSave, string fileName)
    {
        File.WriteAllText(GetPath(fileName), JsonHelper.ToJson<T>(toSave.ToArray()));
    }

    /// <summary>
    /// Returns the list saved under that name, or an empty list when nothing was saved.
    /// </summary>
    public static List<T> ReadListFromJSON<T>(string fileName)
    {
        string path = GetPath(fileName);
        if (!File.Exists(path))
        {
            return new List<T>();
        }
        return new List<T>(JsonHelper.FromJson<T>(File.ReadAllText(path)));
    }

    private static string GetPath(string fileName)
    {
        return Application.persistentDataPath + "/" + fileName;
    }
}
