using UnityEngine;
using FenviRenV2.Engine.UI;
using UnityEngine.UI;
using DG.Tweening;

public class GameCameraCon : MonoBehaviour
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
