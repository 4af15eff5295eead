// Stand-in for AVPro Video's display components: DisplayUGUI (a uGUI graphic showing the video; here it
// only holds its material, state and media player) and ApplyToMaterial (puts the video texture on a material; here it
// holds the material).
using UnityEngine;
using UnityEngine.UI;

namespace RenderHeads.Media.AVProVideo
{
    public class DisplayUGUI : MaskableGraphic
    {
        public MediaPlayer _mediaPlayer;
        public MediaPlayer CurrentMediaPlayer { get => _mediaPlayer; set => _mediaPlayer = value; }
    }

    public class ApplyToMaterial : MonoBehaviour
    {
        public Material _material;
    }
}
