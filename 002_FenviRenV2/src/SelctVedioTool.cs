using UnityEngine;
using NativeGalleryNamespace;

public class SelctVedioTool
{
  /// <summary>
  /// Returns at once while the picker is open, so repeated taps cannot stack pickers. The callback
  /// broadcasts the chosen path and then collects the sibling videos; a cancel changes nothing.
  /// </summary>
  public static void PickVideo()
  {
    if (NativeGallery.IsMediaPickerBusy())
      return;
    NativeGallery.Permission permission = NativeGallery.GetVideoFromGallery(Url =>
    {
      Debug.Log("NativeGallery.GetVideoFromGallery");
      Debug.Log("Video path: " + Url);
      // A cancelled pick gives no path and keeps the chosen video.
      if (string.IsNullOrEmpty(Url))
        return;
      FilePath.currentUrl = Url;
      FenviRenV2.MonoSingleton<FenviRenV2.Engine.EventCenter>.Instance.Broadcast(FenviRenV2.Engine.EventType.Get_Vidoe_Url, new FenviRenV2.Data.ErrorCode()
      {
        msg = Url
      });
      FilePath.GetAllVideoPathToList(Url);
    }, "Select a video", "video/*");
    Debug.Log("Permission result: " + permission.ToString());
  }
}
