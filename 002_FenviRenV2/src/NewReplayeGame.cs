/*
 * Destroys a single existing child, waits 0.3 seconds, then instantiates m and parents the copy
 * under this transform.
 */
using System.Collections;
using UnityEngine;

public class NewReplayeGame : MonoBehaviour
{
    public GameObject m;

    // Start is called before the first frame update
    IEnumerator Start()
    {
        if(transform.childCount == 1)
        {
            Destroy(transform.GetChild(0).gameObject);
        }

        yield return new WaitForSeconds(0.3f);

        GameObject go = Instantiate(m);
        go.transform.SetParent(transform);
    }
}
