/*
 * Exposes the inspector-assigned font through a static property once this component wakes.
 */
using UnityEngine;

public class NewFont : MonoBehaviour
{
    public static Font font { get; set; }
    public Font _font;

    private void Awake()
    {   
        font = _font;
    }
}
