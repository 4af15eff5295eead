using UnityEngine;

/// <summary>The video training panel; getVideoFile is the one in the scene.</summary>
public class GetVideoFile : MonoBehaviour
{
    public static GetVideoFile getVideoFile;

    void Awake()
    {
        getVideoFile = this;
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
