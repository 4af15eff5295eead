/*
 * Controls a shoot-the-egg level game from the EventSystem object. It shows a growing number of
 * randomly chosen balls from ballGroup, counts shots and score, moves to the next level once every
 * ball is hidden, and ends the game when shots run out. Bullets call AddScore and CheckNextGame on
 * a hit, and the cannon calls ReducePaodan for each shot. The shared checkData holds a contrast
 * Alpha that ten hits in a row raise and each miss lowers, unless mainEye is "正常". A PlayerPrefs
 * flag set here and read by the cannon blocks firing while game over is pending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FenviRenV2.Engine.UI;
using DG.Tweening;
using FenviRenV2.Engine;

public class Tss_001_MainControl : MonoBehaviour
{
    public int score =0;
    public int guangakaNumber= 0;

    public Text paodanText;
    public int PaodanNumber = 0;
    public GameObject blackPannel;
    public GameObject ballGroup;
    public List<GameObject> ballArray;
    public List<Transform> nowArray;
    int[] shownIndices;

    public GameObject helpTips;
    public UIFrameEventAction ui;
    public Text textAlpha;

    int caidanNums;

    /// <summary>
    /// Static so the cannon and each ball read the same settings object; it is filled in Awake.
    /// </summary>
    public static TreatManager.AdjuectData checkData { get; private set; }

    /// <summary>
    /// Consecutive-hit counter. Ten hits raise the contrast and reset the counter, and any miss
    /// resets it and lowers the contrast.
    /// </summary>
    int index_ColorCtrl = 0;
    void Awake(){
        ui = UIFrameEventAction.Load(transform.parent);
        ui.SetAllEnables(true);
        ui.SetScoreText(score.ToString());
        ui.EnableTimeText = false;
        ui.EnableArrowPad = false;
        ui.EnableFusionPad = false;
        checkData = TreatManager.AdjustSetting("simultaneousvisioncheck");
        // Shows Alpha as a whole percentage, so 0.8 becomes 80%.
        textAlpha.text = TipsController.Text("对比度") + "：" + Mathf.RoundToInt(checkData.Alpha * 100) + "%";
    }
	// Use this for initialization
	void Start () {
        score = 0;
        ui.SetScoreText(score.ToString());
        // Level 1 starts with 10 shots. display_num starts at 1, so one ball is shown.
        guangakaNumber = 1;
        ui.SetGuanKaText(guangakaNumber.ToString(), TipsController.Text("关卡") + "：");
        PaodanNumber = 10;
        paodanText.text = PaodanNumber.ToString();
        blackPannel.SetActive(false);
        SetGroup();
        ToShowMerroy();

        FilePath.IsPLAY = true;

        Camera.main.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG", "0"));

        TreatManager.LastGameScore = 0;
        index_ColorCtrl = 0;

    }

    public void SetGroup( )
    {
        int count =0;
        // Hides each direct child of ballGroup and appends it to ballArray, the pool of balls.
        // ballArray is not cleared first.
        foreach (Transform t in ballGroup.transform)
        {
            count ++;
            t.gameObject.SetActive(false);
            ballArray.Add(t.gameObject);
        }
	caidanNums = count;
    }

    /// <summary>
    /// Tints the material _Color of every ball; only the right-eye branch of SetCol calls this.
    /// </summary>
    private void SetGroupColor(Color col)
    {
        foreach (Transform t in ballGroup.transform) {
            t.GetComponent<SpriteRenderer>().material.SetColor("_Color", col);
        }
    }

    // Get Random things;
    internal void ToShowMerroy()
    {
        // Clamped so that GetRandomSequence never asks for more distinct balls than exist. Levels
        // past the pool size all show the whole pool.
        if (display_num > ballArray.Count) {
            display_num = ballArray.Count;
        }
       shownIndices = GetRandomSequence(ballArray.Count, display_num);
        for (int i = 0; i < display_num; i++)
        {
            ballArray[shownIndices[i]].SetActive(true);
        }

    }

    /// <summary>
    /// 获取random的数组；
    /// </summary>
    /// <returns></returns>
    [Tooltip("初始设定彩蛋数")] private int display_num=1;
    /// <summary>
    /// Picks count distinct values from 0 to total−1 with a partial Fisher–Yates shuffle. Each pick
    /// moves the last unused value into the chosen slot and shrinks the range. For example, with
    /// total 4 and count 2, picking slot 1 of [0,1,2,3] returns 1 and leaves [0,3,2] in play. count
    /// must not exceed total.
    /// </summary>
    private int[] GetRandomSequence(int total, int count)
    {
        int[] intAry = new int[total];
        int[] intRet = new int[count];
        for (int i = 0; i < total; i++)
        {
            intAry[i] = i;
        }
        int end = total - 1;
        for (int i = 0; i < count; i++)
        {
            int index = Random.Range(0, end + 1);
            intRet[i] = intAry[index];
            intAry[index] = intAry[end];
            end--;
        }
        return intRet;
    }

    /// <summary>
    /// Called by a bullet on each hit. It adds 5 points, copies the score to
    /// TreatManager.LastGameScore and counts the hit towards the ten-hit contrast step.
    /// </summary>
    public void AddScore()
    {
        score += 5;
        TreatManager.LastGameScore = score;
        ui.SetScoreText(score.ToString());
        Good_Index_ColorCtrl();
    }

    private void Good_Index_ColorCtrl()
    {
        index_ColorCtrl++;
        if (index_ColorCtrl == 10)
        {
            index_ColorCtrl = 0;
            ColorCtrl();
        }
    }

    /// <summary>
    /// Moves Alpha up by GameParam.sameTimeVal after a ten-hit streak or down by it after a miss,
    /// clamps it to 0.2–1, then refreshes the label and colours.
    /// </summary>
    private void ColorCtrl(bool isgood =true)
    {
        if (checkData.mainEye == "正常")
        {
            return;
        }

        if (isgood)
        {
            checkData.Alpha += GameParam.sameTimeVal;
        }
        else
        {
            checkData.Alpha -= GameParam.sameTimeVal;
        }
        if (checkData.Alpha > 1) checkData.Alpha = 1;
        if (checkData.Alpha < 0.2f) checkData.Alpha = 0.2f;
        textAlpha.text = TipsController.Text("对比度") + "：" + Mathf.RoundToInt(checkData.Alpha * 100) + "%";
        SetCol(checkData);
    }

    /// <summary>
    /// Writes the eye colours into data: red for left and blue for right, with the chosen eye's
    /// colour taking Alpha as its transparency. In the right-eye cases the balls are also tinted
    /// with the faded blue. It is called only with checkData, so data and checkData are the same
    /// object.
    /// </summary>
    private void SetCol(TreatManager.AdjuectData data)
    {
        if (data.mainEye == "左眼为主导眼" || checkData.mainEye == "左眼被抑制")
        {
            data.colorL = new Color(1f, 0f, 0f, data.Alpha);
            data.colorR = new Color(0f, 0f, 1f, 1f);
        }
        if (data.mainEye == "右眼为主导眼" || checkData.mainEye == "右眼被抑制")
        {
            data.colorL = new Color(1f, 0f, 0f, 1f);
            data.colorR = new Color(0f, 0f, 1f, data.Alpha);
            SetGroupColor(data.colorR);
        }
    }

    private void Bad_Index_ColorCtrl()
    {
        index_ColorCtrl = 0;
        ColorCtrl(false);
    }

    /// <summary>
    /// Called once per fired shot. When shots reach zero it starts GameOver instead of ending the
    /// game at once.
    /// </summary>
    public void ReducePaodan()
    {
        PaodanNumber--;
        paodanText.text = PaodanNumber.ToString();
        if (PaodanNumber <= 0)
        {
            //GameOver
            StartCoroutine(GameOver());
            return;
        }
    }

    /// <summary>
    /// Clearing the flag stops the cannon firing at once, and the two-second wait matches a
    /// bullet's lifetime. If the panel opens, the flag stays 0 and firing remains blocked.
    /// </summary>
    public IEnumerator GameOver()
    {
        PlayerPrefs.SetInt("tss_001_gameover", 0);
        yield return new WaitForSeconds(2);
        // The last shot cleared the level, which refilled the shots: play goes on.
        if (PaodanNumber > 0)
        {
            PlayerPrefs.SetInt("tss_001_gameover", 1);
            yield break;
        }
        ui.OpenGameoverPanel();
    }

    /// <summary>
    /// GetComponentsInChildren with false returns only active objects and includes ballGroup's own
    /// transform, so a count of 1 or less means every ball is hidden. Shots are refilled to 10
    /// before the NextGame delay, which is the value GameOver checks.
    /// </summary>
    public void CheckNextGame() {
        nowArray.Clear();
        Transform[] children = ballGroup.GetComponentsInChildren<Transform>(false);
        foreach (Transform child in children) {
            nowArray.Add(child);
        }

        if (nowArray.Count <= 1) {
            StartCoroutine(NextGame());
            PaodanNumber = 10;
            paodanText.text = PaodanNumber.ToString();
        }
    }
    /// <summary>
    /// Level transition: after 1 s the black panel covers the screen for 2 s while the level number
    /// rises. Level n then shows n balls, so level 3 shows 3, capped by the pool size.
    /// </summary>
    public IEnumerator NextGame()
    {
        yield return new WaitForSeconds(1);
        blackPannel.SetActive(true);
        yield return new WaitForSeconds(2);
        guangakaNumber++;
        ui.SetGuanKaText(guangakaNumber.ToString(), TipsController.Text("关卡："));
	display_num = guangakaNumber;
        ToShowMerroy();
        blackPannel.SetActive(false);
    }
}
