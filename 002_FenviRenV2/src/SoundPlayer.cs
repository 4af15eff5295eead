/*
 * Plays clip Sound_Number from Sound on this object's AudioSource, re-reading the volume from the
 * Sound_Sound setting on every call.
 */
using UnityEngine;

public class SoundPlayer : MonoBehaviour {

    public AudioClip[] Sound;

    public void SoundPlay(int Sound_Number)
    {
        GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
        GetComponent<AudioSource>().clip = Sound[Sound_Number];
        GetComponent<AudioSource>().Play();
    }
}
