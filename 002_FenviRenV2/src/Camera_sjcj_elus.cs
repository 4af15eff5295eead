/*
 * Empty component whose Awake does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using FenviRenV2.Engine.UI;
using DG.Tweening;
using FenviRenV2.Engine;

public class Camera_sjcj_elus : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
    }
}
