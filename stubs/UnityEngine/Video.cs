// Stand-in for UnityEngine.Video. The program only imports the namespace (Stimulationplayer.cs) and plays
// its videos through AVPro; the one type here is the video asset, a blank placeholder.
namespace UnityEngine.Video
{
    public class VideoClip : Object { }
}
