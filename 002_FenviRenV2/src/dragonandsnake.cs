using UnityEngine;
using UnityEngine.UI;

public class dragonandsnake : MonoBehaviour
{
    public UIFrameEventAction ui;
    // Start is called before the first frame update
    void Start()
    {
        // A value of 0 makes the canvas scale by width alone.
        ui.GetComponent<UnityEngine.UI.CanvasScaler>().matchWidthOrHeight = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
