/*
 * Sets the camera's orthographic size to 15.2 on screens at most 1400 pixels wide, both on Awake
 * and on every frame.
 */
using UnityEngine;

public class Camera_tss_elus : MonoBehaviour {

    void Awake()
    {
        if (Screen.width<=1400)
        {
            GetComponent<Camera>().orthographicSize = 15.2f;
        }
    }
    // Update is called once per frame
    void Update()
    {

        if (Screen.width <= 1400)
        {
            GetComponent<Camera>().orthographicSize = 15.2f;
        }
    }
}
