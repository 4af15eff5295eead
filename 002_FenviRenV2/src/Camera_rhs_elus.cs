/*
 * Sets orthographic size 15 on screens 1400 pixels wide or narrower.
 */
using UnityEngine;

public class Camera_rhs_elus : MonoBehaviour
{
    void Awake()
    {
        if (Screen.width <= 1400)
        {
            GetComponent<Camera>().orthographicSize = 15f;
        }
    }
}
