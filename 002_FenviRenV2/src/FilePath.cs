using System.Collections.Generic;
using System.IO;

/// <summary>
/// State of the training being played and of the video files picked for video training.
/// </summary>
public static class FilePath
{
    /// <summary>True while a training plays; the plan time counts down only then (TreatManager.Update).</summary>
    public static bool IsPLAY;

    /// <summary>The video file last picked.</summary>
    public static string currentUrl;

    /// <summary>The video files in the folder of the picked one, in name order.</summary>
    public static List<string> videoPathList = new List<string>();

    static readonly string[] videoExtensions = { ".mp4", ".mov", ".avi", ".mkv", ".wmv", ".m4v" };

    public static void GetAllVideoPathToList(string url)
    {
        videoPathList.Clear();
        string dir = Path.GetDirectoryName(url);
        if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir))
        {
            return;
        }
        foreach (string file in Directory.GetFiles(dir))
        {
            if (System.Array.IndexOf(videoExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0)
            {
                videoPathList.Add(file);
            }
        }
        videoPathList.Sort();
    }

    /// <summary>Closes the video panel when one is open.</summary>
    public static void ClosePanel()
    {
        if (GetVideoFile.getVideoFile != null)
        {
            GetVideoFile.getVideoFile.Close();
        }
    }
}
