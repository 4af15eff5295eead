/*
 * Creates a copy of gamePre under this object in Awake and keeps it in g.
 */
using UnityEngine;

public class NewReplayGame : MonoBehaviour {

    public GameObject gamePre;
    public GameObject g;
    private void Awake()
    {
        g = Instantiate(gamePre);
        g.transform.SetParent(transform);
    }

    // Use this for initialization
    void Start () {

    }
}
