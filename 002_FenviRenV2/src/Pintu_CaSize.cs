/*
 * Every frame, sets this camera's orthographic size from the exact screen resolution: 5.4 for
 * 1366×768, 1920×1080 and 1920×1200, 6 for 2048×1536, and 5.12 for any width above 3800. Any other
 * resolution leaves the size unchanged.
 */
using UnityEngine;

public class Pintu_CaSize : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        Camera ca = gameObject.GetComponent<Camera>();
        if (Screen.width == 1366 && Screen.height == 768)
        {
       
            ca.orthographicSize = 5.4f;
        }
        else if (Screen.width == 1920 && Screen.height == 1080)
        {
        
            ca.orthographicSize = 5.4f;
        }
        else if (Screen.width == 1920 && Screen.height == 1200)
        {
      
            ca.orthographicSize = 5.4f;
        }
        else if (Screen.width == 2048 && Screen.height == 1536)
        {

            ca.orthographicSize = 6f;
        }else if (Screen.width > 3800)
        {
            Debug.Log("....3800....");
            ca.orthographicSize = 5.12f;
        }

    }
}
