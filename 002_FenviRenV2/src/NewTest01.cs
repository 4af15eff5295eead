/*
 * Activates uiController half a second after Start. The delay uses scaled time, so it does not
 * finish while timeScale is 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NewTest01 : MonoBehaviour {

    public GameObject uiController;

    // Use this for initialization
    void Start () {
		
        StartCoroutine(wait());
	}

    IEnumerator wait()
    {
        yield return new WaitForSeconds(0.5f);
        uiController.SetActive(true);
    }
}
