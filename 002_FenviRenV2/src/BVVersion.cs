using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Writes a fixed build label into the sibling Text on start; a GameObject without a Text component
/// throws here.
/// </summary>
public class BVVersion : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Text>().text = "CYSANEX-1";
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
