using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// This component holds a material but does nothing with it.
/// </summary>
public class SDYD_Streach : MonoBehaviour
{
    public Material m;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
