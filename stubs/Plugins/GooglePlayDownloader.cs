// Stand-in for the Google Play APK expansion-file (OBB) downloader plug-in. There is no Google Play here: the
// "download" copies the expansion file from the folder that the SHADOWSUN_OBB_SOURCE environment setting names
// into the expansion folder under Application.persistentDataPath; with no source set it never arrives.
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
    public const string MAIN_OBB_NAME = "main.1.com.ossian.shadowsun.obb";

    /// <summary>The folder the expansion files go to (null where there is no external storage).</summary>
    public static string GetExpansionFilePath()
    {
        // Never null here, unlike the plug-in, which gives null when external storage is not
        // mounted.
        return Path.Combine(Application.persistentDataPath, "Android", "obb");
    }

    /// <summary>The main expansion file in that folder, or null until it is there.</summary>
    public static string GetMainOBBPath(string expansionFilePath)
    {
        string path = Path.Combine(expansionFilePath, MAIN_OBB_NAME);
        return File.Exists(path) ? path : null;
    }

    /// <summary>Starts fetching the main expansion file.</summary>
    public static void FetchOBB()
    {
        string source = System.Environment.GetEnvironmentVariable("SHADOWSUN_OBB_SOURCE");
        if (string.IsNullOrEmpty(source) || !File.Exists(Path.Combine(source, MAIN_OBB_NAME))) return;
        Directory.CreateDirectory(GetExpansionFilePath());
        File.Copy(Path.Combine(source, MAIN_OBB_NAME), Path.Combine(GetExpansionFilePath(), MAIN_OBB_NAME), true);
    }
}
