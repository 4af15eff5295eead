/*
 * Drives shader properties on a RawImage. Every 15 seconds it switches to the next material in
 * mat_group and sets _Type to 0 or 1 at random. Every frame it writes ShaderValue to _I and, when
 * settings exist, writes E to _E and to the label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FenviRenV2.Engine;

public class TiaoWenGe : MonoBehaviour {

	public Material[] mat_group;
	private int k;
	public float ShaderValue;
	private TreatManager.AdjuectData checkData;
    public Text tex;

    private void Awake()
    {
        checkData = TreatManager.AdjustSetting("visualchack");
        
    }
    // Use this for initialization
    void Start () {
        StartCoroutine(ChangeMat());
    }
	
	// Update is called once per frame
	void Update () {
        GetComponent<RawImage>().material.SetFloat("_I", ShaderValue);
	    if (checkData != null)
	    {
	        tex.text = "E值是" + checkData.E;
	        GetComponent<RawImage>().material.SetFloat("_E", checkData.E);
        }

	}

	public IEnumerator ChangeMat(){
		// After the last material, one 15-second pass only resets k, so the last material is held
		// for 30 seconds before the cycle restarts.
		if (k >= mat_group.Length) {
			k  =0;
		} else {
			GetComponent<RawImage> ().material = mat_group [k];
			k++;

			int type = Random.Range (0, 2);
			GetComponent<RawImage> ().material.SetFloat ("_Type", type);
		}
		yield return	new WaitForSeconds (15f);

		StartCoroutine (ChangeMat ());
	}
}
