/*
 * Sets the camera's orthographic size to the screen height divided by 200, so one world unit spans
 * 100 pixels.
 */
using UnityEngine;

public class AdjustCamera : MonoBehaviour
{
    private void Start()
    {
        Camera cam = GetComponent<Camera>();
        float fitHeight = (Screen.height) / 200f;
        cam.orthographicSize = fitHeight;
    }

    private void Update()
    {
        
    }
}
