using UnityEngine;

public class CameraCon : MonoBehaviour
{
    // Start is called before the first frame update
    void Awake()
    {
     
    }

    // Update is called once per frame
    void Update()
    {
        // Only these three widths change the size; any other resolution keeps the size set on the
        // Camera.
        if (Screen.width == 2048 && Screen.height == 1536)
        {
            this.GetComponent<Camera>().orthographicSize = 7f;

        }
        else if (Screen.width == 1920)
        {
            this.GetComponent<Camera>().orthographicSize = 6f;

        }
        else if (Screen.width == 1366)
        {
            this.GetComponent<Camera>().orthographicSize = 7f;

        }
    }
}
