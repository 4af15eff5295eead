/*
 * Each time the object is enabled, it restarts its source on a random clip at the saved Sound_BG
 * volume.
 */
using UnityEngine;
using UnityEngine.UI;



public class Sounds : MonoBehaviour
{
	public AudioSource source;
	public AudioClip[] clips;

	public void OnEnable()
	{
		int index = Random.Range(0, clips.Length);
		source.clip = clips[index];
        source.volume = float.Parse(Edata.GetData("Sound_BG", "1"));
        source.Stop();
		source.Play();
	}
}
