/*
 * Holds a reference to a game object, and its Start does nothing.
 */
using UnityEngine;

public class NewInitGame : MonoBehaviour {

    public GameObject game;
    void Start () {
	}
}
