/*
 * Gives feedback for an invalid click. InValid plays the dudu clip at the tips audio position, and
 * Shake then jitters the object around its saved position for 0.4 seconds before putting it back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InValidClick : MonoBehaviour
{
    [HideInInspector]
    public float volume;//音量
    public AudioClip dudu;//声音

    /// <summary>
    /// 是否在抖动
    /// </summary>
    [HideInInspector]
    public bool isShake;
    [HideInInspector]
    public float shake_sec;//震动时间
    [HideInInspector]
    public float shake_distance;//震动距离
    [HideInInspector]
    public Vector3 position_raw;//保存原始位置
    // Start is called before the first frame update
    void Start()
    {
        volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
        shake_distance = 6;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void InValid()
    {
        // A click during a shake is ignored, so sounds do not stack and position_raw is never
        // overwritten with a shaken position.
        if (isShake)//正在抖动
        {
            return;
        }
        //产生声音
        AudioSource.PlayClipAtPoint(dudu, TipsController.AudioPositon(),volume);
        position_raw = transform.position;
        isShake = true;
        shake_sec = 0.4f;
        StartCoroutine(Shake());
    }
    IEnumerator Shake()
    {
        while (shake_sec > 0)
        {
            shake_sec -= Time.deltaTime;
            // Each frame picks a new offset of up to shake_distance (6 after Start) on both x and
            // y.
            float dx = Random.Range(-shake_distance, shake_distance);
            float dy = Random.Range(-shake_distance, shake_distance);
            transform.position = position_raw + new Vector3(dx, dy, 0);
            yield return null;
        }
        shake_sec = 0;
        isShake = false;
        transform.position = position_raw;
    }
}
