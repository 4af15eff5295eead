/*
 * Plays a clip at the main camera's position, at the volume stored under Sound_Sound.
 */
using UnityEngine;

namespace sjjx_001 {
    public class AudioController_sjjx_001 : MonoBehaviour {
        public void colClip(AudioClip ad) {
            AudioSource.PlayClipAtPoint(ad, Camera.main.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
        }
    }
}
