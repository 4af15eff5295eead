/*
 * Shows one or both of two option buttons according to GameParam.fuseType. When a button is
 * clicked, it reveals its own hand object, hides the other and plays the click clip. Awake wires
 * the listeners, hides both hands and reads the saved volumes from Edata before Start calls Show.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChoneBtn : MonoBehaviour
{

	public GameObject handSanKai;
	public GameObject handJiHe;
	public GameObject btnSanKai;
	public GameObject btnJiHe;
	public float speed;
	public float distance;
	public float t = 0;
	public Vector2 rawHandSanKai;
	public Vector2 rawHandJiHe;
    public AudioClip audioClick;
    float volume_bgm;
    float volume_sound;
    
    void Awake()
	{
		btnSanKai.GetComponent<Button>().onClick.AddListener(btnSanKaiClick);
		btnJiHe.GetComponent<Button>().onClick.AddListener(btnJiHeClick);
		handSanKai.SetActive(false);
		handJiHe.SetActive(false);
		speed = Mathf.PI *1.5f;
		distance = 6;

		rawHandSanKai = handSanKai.GetComponent<RectTransform>().anchoredPosition;
		rawHandJiHe = handJiHe.GetComponent<RectTransform>().anchoredPosition;
        // float.Parse throws FormatException if a stored volume is not a number; the "0" default
        // keeps a missing key from failing.
        volume_bgm = float.Parse(Edata.GetData("Sound_BG", "0"));
        volume_sound= float.Parse(Edata.GetData("Sound_Sound", "0"));
    }

	void Start ()
	{
		Show();
	}


	void Update()
	{

	}

	public void  btnSanKaiClick()
	{
		handSanKai.SetActive(true);
        handJiHe.SetActive(false);
        AudioSource.PlayClipAtPoint(audioClick, TipsController.AudioPositon(), volume_sound);
    }

	public void btnJiHeClick()
    {
        handSanKai.SetActive(false);
        handJiHe.SetActive(true);
        AudioSource.PlayClipAtPoint(audioClick, TipsController.AudioPositon(), volume_sound);
    }
  
	public void Show()
	{
		// fuseType 0 shows only the SanKai button, 1 shows only the JiHe button, and any other
		// value shows both.
		if (GameParam.fuseType == 0)
		{
			btnSanKai.SetActive(true);
			btnJiHe.SetActive(false);
		}
		else if (GameParam.fuseType == 1)
		{
			btnSanKai.SetActive(false);
			btnJiHe.SetActive(true);
		}
		else
		{
			btnSanKai.SetActive(true);
			btnJiHe.SetActive(true);
		}
	}

	public void HideHand()
	{
		handSanKai.SetActive(false);

		handJiHe.SetActive(false);
	}
}
