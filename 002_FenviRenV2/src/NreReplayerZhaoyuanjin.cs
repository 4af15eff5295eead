using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NreReplayerZhaoyuanjin : MonoBehaviour
{
    public GameObject game;
    // Start is called before the first frame update
    IEnumerator Start()
    {
        // Waits 0.1 seconds before creating the game as a child.
        yield return new WaitForSeconds(0.1f);
        GameObject go = Instantiate(game);
        go.transform.SetParent(transform);
    }
}
