/*
 * Keeps a volume slider in step with the MediaPlayer: the stored "Sound_BG" value loads into the
 * slider on enable, and each slider change is saved and applied to playback.
 */
using RenderHeads.Media.AVProVideo;
using System;
using UnityEngine;
using UnityEngine.UI;

public class VideoController : MonoBehaviour
{
    public Slider slider_sound;
    public MediaPlayer player;
    void Awake()
    {
        this.slider_sound.onValueChanged.AddListener(this.ChangeVol);
    }
    void Start()
    {
        
    }
    private void OnEnable()
    {
        Debug.Log("VideoController OnEnable!");
        // Setting slider.value fires onValueChanged when the value differs, which runs ChangeVol
        // and applies the stored volume.
        float vol = Convert.ToSingle(Edata.GetData("Sound_BG", "0"));
        this.slider_sound.value = vol;
    }
    void Update()
    {
        
    }

    void ChangeVol(float v)
    {
        Edata.SetData("Sound_BG", v.ToString());
        if (this.player.Control != null)
        {
            this.player.Control.SetVolume(v);
        }
    }
}
