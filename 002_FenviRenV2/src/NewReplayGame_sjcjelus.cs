/*
 * Waits until the end of the first frame, then creates a copy of game parented to this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NewReplayGame_sjcjelus : MonoBehaviour {

    public GameObject game;
    // Use this for initialization
    IEnumerator Start () {
        yield return new WaitForEndOfFrame();
        GameObject go = Instantiate(game);
        go.transform.SetParent(transform);
    }
}
