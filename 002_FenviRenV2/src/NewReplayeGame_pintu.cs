/*
 * After the end of the first frame, instantiates gameObj and parents the copy to this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NewReplayeGame_pintu : MonoBehaviour {

    public GameObject gameObj;
    IEnumerator Start () {
        yield return new WaitForEndOfFrame();
        GameObject go = Instantiate(gameObj);
        go.transform.SetParent(transform);
    }
}
