/*
 * A lazily created singleton that plays one-shot clips at the main camera's position. Volume is
 * parsed from the stored Sound_Sound value, which defaults to "0"; float.Parse throws if that
 * value isn't numeric.
 */
using UnityEngine;

namespace tss_002
{
    public class AudioManager
    {
        public static AudioManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AudioManager();
                }
                return _instance;
            }
        }
        static AudioManager _instance;

        public void PlayAudioClip(AudioClip ac)
        {
            AudioSource.PlayClipAtPoint(ac, Camera.main.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
        }
    }
}
