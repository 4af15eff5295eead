using UnityEngine;

/// <summary>
/// Rolls the background of the gap-flying game to the left, speed units per second, starting again
/// from where it was once it has gone one width.
/// </summary>
public class Sjcj_005_bgRoll : MonoBehaviour
{
    public float speed = 1f;
    public float width = 19.2f;
    Vector3 startPos;

    void Start()
    {
        startPos = transform.localPosition;
    }

    void Update()
    {
        transform.Translate(Vector3.left * Time.deltaTime * speed);
        if (startPos.x - transform.localPosition.x >= width)
        {
            transform.localPosition += new Vector3(width, 0, 0);
        }
    }
}
