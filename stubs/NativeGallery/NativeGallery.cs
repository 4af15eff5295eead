// Stand-in for the NativeGallery plugin (the device's photo/video gallery). On the desktop the gallery is
// a folder under Application.persistentDataPath ("Gallery"); there is no picker window: picking a video
// takes the newest video file in that folder, and an empty folder counts as a cancelled pick (path null),
// as the plugin reports a cancel. Permission is always granted.
using System;
using System.IO;
using System.Linq;
using NativeGalleryNamespace;

public static class NativeGallery
{
    public enum Permission { Denied = 0, Granted = 1, ShouldAsk = 2 }

    public delegate void MediaPickCallback(string path);

    /// <summary>The pick completes inside the call, so a picker is never left open.</summary>
    public static bool IsMediaPickerBusy() => false;

    public static Permission GetVideoFromGallery(MediaPickCallback callback, string title = "", string mime = "video/*")
    {
        string path = GalleryFolder.Newest(GalleryFolder.VideoExtensions);
        callback?.Invoke(path);
        return Permission.Granted;
    }
}

namespace NativeGalleryNamespace
{
    /// <summary>The desktop gallery: a folder under Application.persistentDataPath.</summary>
    public static class GalleryFolder
    {
        public static readonly string[] VideoExtensions = { ".mp4", ".m4v", ".mov", ".avi", ".mkv", ".webm", ".wmv", ".flv", ".3gp" };

        public static string Path => System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "Gallery");

        /// <summary>The newest file in the folder with one of the extensions, or null when there is none.</summary>
        public static string Newest(string[] extensions)
        {
            if (!Directory.Exists(Path)) return null;
            return new DirectoryInfo(Path).GetFiles()
                .Where(f => extensions.Contains(f.Extension.ToLowerInvariant()))
                .OrderByDescending(f => f.LastWriteTimeUtc)
                .Select(f => f.FullName.Replace('\\', '/'))
                .FirstOrDefault();
        }
    }
}
