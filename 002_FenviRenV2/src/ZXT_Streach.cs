using UnityEngine;
using UnityEngine.UI;
public class ZXT_Streach : MonoBehaviour
{
    public Material m;
    // Start is called before the first frame update
    void Start()
    {


        
    }

    // Update is called once per frame
    void Update()
    {
        // Only at exactly 2048×1536 is the panel set to 750×550 and the backing size to 1.0. Every
        // other resolution gets a zero size delta and 1.5.
        if (Screen.width == 2048 && Screen.height == 1536)
        {

            GetComponent<RectTransform>().sizeDelta = new Vector2(750, 550);
            m.SetFloat("_VideoBackSize", 1.0f);
        }
        else
        {
            GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
            m.SetFloat("_VideoBackSize", 1.5f);
        }
           
    }
}
