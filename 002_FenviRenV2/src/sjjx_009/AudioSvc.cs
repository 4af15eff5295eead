/*
 * Plays clip[index] on audioUI after reading its volume from the Sound_Sound setting, stopping any
 * clip already playing.
 */
using UnityEngine;

namespace sjjx_009
{
    public class AudioSvc : MonoBehaviour
    {

        public AudioSource audioUI;
        public AudioClip[] clip;
        public void PlayAudio(int index)
        {
            audioUI.volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
            audioUI.Stop();
            audioUI.clip = clip[index];
            audioUI.Play();
        }



    }
}
