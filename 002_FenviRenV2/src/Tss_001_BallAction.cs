/*
 * Gives each ball a random sprite every time it is enabled, and passes that sprite's matching _Min
 * and _Border values to its ColorBlueAndRed component.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tss_001_BallAction : MonoBehaviour
{
    public Sprite[] colorBall;
    SpriteRenderer render;

    List<float> _Min = new List<float>() { 0.47f, 0.535f, 0.42f, 0.465f, 0.465f, 0.612f, 0.571f };
    List<float> _Border = new List<float>() { 0.00509f, 0.00462f, 0.00658f, 0.00136f, 0.00668f, 0.00848f, 0.00479f };
    private void Awake()
    {
        render = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnEnable()
    {

        Debug.Log("Tss_001_BallAction OnEnable");
        // n indexes both colorBall and the seven-entry tables, so colorBall must hold at most
        // seven sprites.
        int n = UnityEngine.Random.Range(0, colorBall.Length);
        render.sprite = colorBall[n];
        ColorBlueAndRed ca = this.GetComponent<ColorBlueAndRed>();
        ca.SetMin(_Min[n]);
        ca.SetBorder(_Border[n]);
        ColorBlueAndRed.checkData = Tss_001_MainControl.checkData;
    }
}
