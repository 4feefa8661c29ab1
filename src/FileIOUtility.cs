using System.Text;
using UnityEngine;

/// <summary>
/// Builds file names from a prefix, a random suffix and an extension.
/// </summary>
public static class FileIOUtility
{
    public enum FileExtension { PNG }

    private const string SuffixCharacters = "abcdefghijklmnopqrstuvwxyz0123456789";

    /// <summary>
    /// For example "MyFile", 4 and PNG give a name such as "MyFilex7k2.png".
    /// </summary>
    public static string GenerateFileName(string prefix, int suffixLength, FileExtension extension)
    {
        StringBuilder fileName = new StringBuilder(prefix);
        for (int i = 0; i < suffixLength; i++)
        {
            fileName.Append(SuffixCharacters[Random.Range(0, SuffixCharacters.Length)]);
        }
        return fileName + "." + extension.ToString().ToLower();
    }
}
