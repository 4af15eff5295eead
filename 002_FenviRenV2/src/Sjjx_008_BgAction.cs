/*
 * Drives a full-screen sprite whose material switches to the next one in mat_group every 15
 * seconds. The E value from the visualchack setting is shown as text and pushed to the material's
 * _E property every frame. Awake gives the renderer a blank screen-sized sprite for the materials
 * to draw on. Start sets the camera's audio volume from the stored Sound_BG value and sets
 * FilePath.IsPLAY.
 */
using System.Collections;
using System.Collections.Generic;
using FenviRenV2.Engine;
using UnityEngine;
using UnityEngine.UI;

public class Sjjx_008_BgAction : MonoBehaviour
{
    public Material[] mat_group;
    int k = 0;
    TreatManager.AdjuectData checkData;
    SpriteRenderer render;

    public Text tex;

    void Awake()
    {
        checkData = TreatManager.AdjustSetting("visualchack");

        render = GetComponent<SpriteRenderer>();
        Texture2D texture = new Texture2D(Screen.width, Screen.height);
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        render.sprite = sprite;
    }

    void Start()
    {
        tex.text = "E值是" + checkData.E.ToString();
        StartCoroutine(ChangeMat());
        Camera.main.GetComponent<AudioSource>().volume= float.Parse(Edata.GetData("Sound_BG", "0"));
        FilePath.IsPLAY = true;
    }
    void Update()
    {
        if (checkData != null)
        {
            GetComponent<SpriteRenderer>().material.SetFloat("_E",checkData.E);
        }
    }
    public IEnumerator ChangeMat()
    {
        // Once k passes the end, this pass only wraps it to 0, so the last material stays for two
        // 15-second waits.
        if (k >= mat_group.Length)
        {
            k=0;
            
        }
        else
        {
            GetComponent<SpriteRenderer>().material = mat_group[k];
            
            k++;
            // The integer Random.Range excludes its upper bound, so _Type is 0 or 1.
            int type = Random.Range(0,2);
            GetComponent<SpriteRenderer>().material.SetFloat("_Type",type);
            
        }
        yield return new WaitForSeconds(15);
        StartCoroutine(ChangeMat());
    }
}
