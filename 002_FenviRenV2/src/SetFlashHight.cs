/*
 * Shortly after start, moves the first child to anchored position (0, 6).
 */
using UnityEngine;

public class SetFlashHight : MonoBehaviour
{
    void Start()
    {
        Invoke("ShowShow", 0.1f);
    }

    void ShowShow()
    {
        transform.GetChild(0).rectTransform().anchoredPosition = new Vector3(0f, 6f, 0f);
    }
}
