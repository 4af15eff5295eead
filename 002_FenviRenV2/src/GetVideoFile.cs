using UnityEngine;

/// <summary>The video training panel; getVideoFile is the one in the scene.</summary>
public class GetVideoFile : MonoBehaviour
{
    public static GetVideoFile getVideoFile;

    /// <summary>The panel's button that starts the training on the external stereo screen (VideoPlayer binds it).</summary>
    public UnityEngine.UI.Button btnVideoScreen;

    void Awake()
    {
        getVideoFile = this;
    }

    /// <summary>
    /// Asks for a video from the user's gallery (the players pass 0). The chosen path comes back
    /// through EventType.Get_Vidoe_Url.
    /// </summary>
    public void GetVideoUrl(int source)
    {
        SelctVedioTool.PickVideo();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
