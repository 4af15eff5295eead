/*
 * An empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class SteroManager : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
