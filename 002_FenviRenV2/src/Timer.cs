/*
 * Shows the remaining training time from TreatManager.UseTime in a Chinese or English panel chosen
 * by TipsController.curr_words_key. Static Show and Hide toggle the single instance.
 */
using DG.Tweening;
using FenviRenV2.Engine;
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour 
{
	public static  Timer _Instance;
	public GameObject cn;
	public GameObject en;

	public Image imageEN;
	public Image imageENPlay;

	public Text textCN;
	public Text textEN;
	public Text textENPlay;

	public int state;

	/// <summary>
	/// Registers the instance and hides it at once, so it stays inactive until Show is called.
	/// </summary>
	void Awake () 
	{
		_Instance = this;
        this.gameObject.SetActive(false);
	}

    private void Start()
    {
        state = 0;
    }

    // Update is called once per frame
    void Update () 
	{
		//计算分时
		float minute = Mathf.Floor(TreatManager.UseTime / 60f);
		// Example: a UseTime of 125.7 gives minute 2 and second floor(5.7) = 5, shown as 02 and
		// 05.
		float second = Mathf.Floor(TreatManager.UseTime - 60 * minute);

        if (TipsController.curr_words_key == "cn")
        {
            cn.SetActive(true);
            en.SetActive(false);

            textCN.text = string.Format("<color=blue>{0}</color>剩余训练时间<color=blue>{1}</color>分<color=blue>{2}</color>秒", TreatManager.GetSceneType(),
                minute.ToString("00"), second.ToString("00"));
            // Returning here skips the play-time text and slide tweens, so those update only in
            // English mode.
            return;
        }
        else {

            cn.SetActive(false);
            en.SetActive(true);

            textEN.text = string.Format("<color=blue>{0}</color>\nRemaining\ntraining time\n<color=blue>{1}</color>Min<color=blue>{2}</color>Sec", TreatManager.GetSceneType(),
                minute.ToString("00"), second.ToString("00"));
        }

        textENPlay.text = string.Format("{0}:{1}", minute.ToString("00"), second.ToString("00"));

        if (FilePath.IsPLAY)
		{
			// state records the last slide direction, so each change of FilePath.IsPLAY starts the
			// tweens once, not every frame.
			if (state == 0)
			{
				state = 1;
				imageEN.rectTransform.DOAnchorPosX(1047, 0.2f);
				imageENPlay.rectTransform.DOAnchorPosX(828, 0.2f).SetDelay(0.2f);
			}
		}
		else 
		{
			if (state == 1)
			{
				state = 0;
				imageEN.rectTransform.DOAnchorPosX(770, 0.2f);
				imageENPlay.rectTransform.DOAnchorPosX(997, 0.2f).SetDelay(0.2f);
			}
		}
	}


    public static void Show() 
	{
		_Instance.gameObject.SetActive (true);
	}

	public static void Hide()
	{
		_Instance.gameObject.SetActive(false);
	}


}
