using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadGame_yslb : MonoBehaviour
{
    public GameObject game;
    // Start is called before the first frame update
    IEnumerator Start()
    {
        // Waits until the end of the first frame before creating the game as a child.
        yield return new WaitForEndOfFrame();
        GameObject go = Instantiate(game);
        go.transform.SetParent(transform);
    }
}
