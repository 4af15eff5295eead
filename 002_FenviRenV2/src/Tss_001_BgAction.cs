/*
 * Cycles the RawImage's material through mat_group every 15 seconds, using a coroutine that
 * restarts itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FenviRenV2.Engine.UI;
using DG.Tweening;

public class Tss_001_BgAction : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        StartCoroutine(ChangeMat());
    }
    public Material[] mat_group;
    int k = 0;
    // Update is called once per frame
    void Update()
    {

    }

    public IEnumerator ChangeMat()
    {
        // When k runs past the end, that pass only resets it, so the last material stays for 30
        // seconds.
        if (k >= mat_group.Length)
        {
            k = 0;
        }
        else
        {
            GetComponent<RawImage>().material = mat_group[k];
            k++;
        }
        yield return new WaitForSeconds(15f);

        StartCoroutine(ChangeMat());
    }
}
