/*
 * Sets the orthographic size of the attached camera from leavel once at start, but only on screens
 * whose aspect ratio is nearer 16:9 than 4:3.
 */
using UnityEngine;
using UnityEngine.UI;

public class CaSize : MonoBehaviour
{
    public int leavel = 1;
    public Vector3[] ts = new Vector3[] {
        new Vector3(221f, 348f, 121f),
        new Vector3(277f, 348f,155f),
        new Vector3(320f, 348f,182f)
    };
    public Vector3 t0, t1, t2, t3;
    // Start is called before the first frame update
    void Start()
    {
        float aspect = (float)Screen.width / Screen.height;
        // The cut-off is about 1.555. At 1024x768 the aspect is 1.333, so 0.447 > 0.003 and the
        // camera keeps its size. At 1920x1080 the aspect is 1.778, so the test fails and the code
        // goes on to the size branches.
        if ((1.78f - aspect) > (aspect - 1.33f))
        {
            Debug.Log("4/3");
            return;
        }
        Camera c = this.gameObject.GetComponent<Camera>();
        // A leavel outside 1 to 3 leaves the camera size unchanged.
        if (leavel == 1)
        {
            c.orthographicSize = 200f;
        }
        if (leavel == 2)
        {
            c.orthographicSize = 230f;
        }
        if (leavel == 3)
        {
            c.orthographicSize = 260f;
        }

    }

    // Update is called once per frame
    void Update()
    {
    }
}
