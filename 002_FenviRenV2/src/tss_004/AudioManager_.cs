/*
 * Plays the game's sounds through one AudioSource that Awake adds to this object. Its volume is
 * the stored "Sound_Sound" value, and with none stored it parses as 0, so the game is silent.
 */
using UnityEngine;

namespace tss_004
{
    /// <summary>The game's sounds, played on one source at the stored sound volume.</summary>
    public class AudioManager_ : MonoBehaviour
    {
        public AudioClip cursor;
        public AudioClip lineClear;
        public AudioClip drop;
        public AudioClip control;

        private AudioSource audioSource;

        private void Awake()
        {
            audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
        }

        public void PlayCursor() { Play(cursor); }
        public void PlayLineClear() { Play(lineClear); }
        public void PlayDrop() { Play(drop); }
        public void PlayControl() { Play(control); }

        private void Play(AudioClip clip)
        {
            // Swapping the clip and replaying the one source cuts off any sound still playing, so
            // each new sound replaces the last.
            audioSource.clip = clip;
            audioSource.Play();
        }
    }
}
