/*
 * Changes the float scaler over time while one of two UI buttons is held: Down handlers set a
 * flag, Up handlers clear it, and Update moves the value each frame.
 */
using UnityEngine;

public class MaterialSetter : MonoBehaviour {

    public float speed_scaler = 0.1f;
    public float scaler = 0.45f;

    public bool isDoingBigger;
    public bool isDoingSmaller;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
        // The change rate is speed_scaler per second. Holding bigger for 2 s raises 0.45 to 0.65,
        // and holding both buttons cancels out.
        if (isDoingBigger)
        {
            scaler += Time.deltaTime * speed_scaler;
        }

        if (isDoingSmaller)
        {
            scaler -= Time.deltaTime * speed_scaler;
        }
	}


    public void BtnBiggerDown()
    {

        Debug.Log("BtnBiggerDown");
        isDoingBigger = true;
    }

    public void BtnBiggerUp()
    {

        Debug.Log("BtnBiggerDown");
        isDoingBigger = false;
    }


    public void BtnSmallerDown()
    {

        Debug.Log("BtnSmallerDown");
        isDoingSmaller = true;
    }

    public void BtnSmallerUp()
    {

        Debug.Log("BtnBiggerDown");
        isDoingSmaller = false;
    }
}
