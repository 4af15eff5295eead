/*
 * Runs a timed matching game with a 180-second countdown. Each board comes from one of five sprite
 * sets, plus a center sprite that one button must match. Btn_zhaoyuanjin reports answers through
 * Correct and Wrong. These update the score and LastGameScore, flash a feedback image and deal a
 * new board through RefreshAnimal. State is shared through the static instance and the isClick
 * flag. Awake must set instance before other scripts read it in their Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameController_zhaoxiangtong : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. Read by Btn_zhaoyuanjin and by ShaderControoler_zhaoxiangotong, which calls
    /// RefreshAnimal through it.
    /// </summary>
    public static GameController_zhaoxiangtong instance;

    public List<Sprite> spriteList1;
    public List<Sprite> spriteList2;
    public List<Sprite> spriteList3;
    public List<Sprite> spriteList4;
    public List<Sprite> spriteList6;
    public List<Sprite> spriteList7;
    public List<Sprite> spriteList8;
    public List<Sprite> spriteList9;
    public List<Sprite> spriteList11;
    public List<Sprite> spriteList12;

    public List<Sprite> animalList;
    public List<GameObject> animalObjList;

    public GameObject centerAnimal;
    /// <summary>
    /// Built by InitGame: keys 0 to 4 map to spriteList1, 2, 3, 4 and 6.
    /// </summary>
    public Dictionary<int, List<Sprite>> spriteDic;

    public GameObject centerBtn;
    public List<GameObject> btnList;

    int score = 0;
    public GameObject correctImg;
    public GameObject wrongImg;

    float timer = 0;
    /// <summary>
    /// Seconds left. Update counts it down and ends the game once it reaches zero.
    /// </summary>
    float time = 180f;
    public bool isOver = false;
    public Text OverScoreText;

    /// <summary>
    /// True from an answer until the next RefreshAnimal. Btn_zhaoyuanjin ignores answers while it
    /// is set.
    /// </summary>
    public bool isClick = false;

    public AudioClip btnClip;
    public AudioClip correctClip;
    public AudioClip wrongClip;
    public AudioClip overClip;
    public AudioSource audios_bgm;
    public AudioSource audios_sound;

    private float volume_bgm;
    private float volume_sound;

    public UIFrameEventAction ui;
    public ChoneBtn chone;
    public InValidClick inValidClick;

    void Awake()
    {
        instance = this;
        isClick = false;
        isOver = false;
    }

    void Start()
    {
        // ui is loaded first because SetScoreText below and the timer in Update both call into it.
        ui = UIFrameEventAction.Load(transform.parent);
        ui.SetAllEnables(true);
        ui.EnableGuanKaText = false;
        ui.EnableArrowPad = false;
        ui.EnableFusionPad = false;
        // float.Parse throws if the stored setting is not a number.
        volume_bgm = float.Parse(Edata.GetData("Sound_BG", "0"));
        volume_sound = float.Parse(Edata.GetData("Sound_Sound", "0"));
        audios_bgm.volume = volume_bgm;
        audios_sound.volume = volume_sound;
        FenviRenV2.Engine.TreatManager.LastGameScore = 0;

        InitGame();
        ui.SetScoreText("0");
    }

    void Update()
    {
        if (isOver)
            return;

        // Time is clamped at 0 so the display never goes negative. For example, 0.4 seconds left
        // and a 0.5-second frame give 0. The next frame takes the else branch once, then isOver
        // stops further updates.
        if (time > 0)
        {
            time -= Time.deltaTime;
            if (time < 0)
                time = 0;
            ui.SetTimeText(Math.Floor(time).ToString());
        }
        else
        {
            isOver = true;
            ui.OpenGameoverPanel();
            PlayAudioClip(audios_sound, overClip);
        }

    }

    public void InitGame()
    {
        int cnt = 0;
        spriteDic = new Dictionary<int, List<Sprite>>();
        spriteDic.Add(cnt++, spriteList1);
        spriteDic.Add(cnt++, spriteList2);
        spriteDic.Add(cnt++, spriteList3);
        spriteDic.Add(cnt++, spriteList4);
        spriteDic.Add(cnt++, spriteList6);
        RefreshAnimal();
    }

    public void RefreshAnimal()
    {
        // The integer Random.Range excludes its upper bound, so setIndex is 0 to 4.
        int setIndex = UnityEngine.Random.Range(0, spriteDic.Count);
        animalList = new List<Sprite>();
        animalList = spriteDic[setIndex];

        // order is a shuffle of 0 to 5, used for both the sprite and the index, so each slot's
        // index names the sprite it shows.
        List<int> order = CreateRandomList(6);

        // order has six entries, so a set may hold at most six sprites. animalObjList and btnList
        // each need as many slots as the chosen set.
        for (int i = 0; i < animalList.Count; i++)
        {
            animalObjList[i].GetComponent<SpriteRenderer>().sprite = animalList[order[i]];
            animalObjList[i].GetComponent<Animal_zhaoxiangtong>().index = order[i];

            //btn的赋值
            btnList[i].GetComponent<Btn_zhaoyuanjin>().index = order[i];
        }


        // The center is chosen by slot, then read through order. For example, order 3,0,5,1,4,2
        // with centerSlot 2 gives centerIndex 5, which is the index slot 2's button carries.
        int centerSlot = UnityEngine.Random.Range(0, 6);
        int centerIndex = order[centerSlot];

        centerAnimal.GetComponent<SpriteRenderer>().sprite = animalList[centerIndex];
        centerAnimal.GetComponent<CenterAnimal_zhaoxiangtong>().index = centerIndex;


        // Clearing isClick opens the new board to answers.
        isClick = false;

    }

    /// <summary>
    /// Returns 0 to count-1 in random order by retrying duplicates. For example, 6 gives something
    /// like 3,0,5,1,4,2.
    /// </summary>
    private List<int> CreateRandomList(int count)
    {
        List<int> list = new List<int>();

        for (int i = 0; i < count; i++)
        {
            int value = UnityEngine.Random.Range(0, count);
            // A duplicate undoes the step with i--, so the loop only ends after count distinct
            // values.
            if (!list.Contains(value))
                list.Add(value);
            else
                i--;
        }

        return list;
    }

    /// <summary>
    /// A correct answer adds 5 and mirrors the score to LastGameScore before the board is redealt.
    /// </summary>
    public void Correct()
    {
        PlayAudioClip(audios_sound, correctClip);
        score += 5;
        FenviRenV2.Engine.TreatManager.LastGameScore = score;
        ui.SetScoreText(score.ToString());
        StartCoroutine(WinOrWrong(correctImg));
        RefreshAnimal();
    }

    public void Wrong()
    {
        PlayAudioClip(audios_sound, wrongClip);

        // Score falls by 1 but is clamped at 0. For example, 0 goes to -1, then back to 0, and
        // LastGameScore is rewritten with the clamped value.
        score -= 1;
        FenviRenV2.Engine.TreatManager.LastGameScore = score;
        if (score<0)
        {
            score = 0;
            FenviRenV2.Engine.TreatManager.LastGameScore = score;
        }
        ui.SetScoreText(score.ToString());
        StartCoroutine(WinOrWrong(wrongImg));
        RefreshAnimal();
    }

    /// <summary>
    /// Each call runs its own two-second timer on the same image object.
    /// </summary>
    public IEnumerator WinOrWrong(GameObject image)
    {
        image.SetActive(true);
        yield return new WaitForSeconds(2f);
        image.SetActive(false);

    }

    public void PlayAudioClip(AudioSource asrc, AudioClip ac)
    {
        // Play restarts the source, so a new clip cuts off whatever was playing.
        asrc.clip = ac;
        asrc.Play();
    }

    public void BtnSanKaiDown()
    {
    }

    public void BtnJiHeDown()
    {
    }

    /// <summary>
    /// Only the ShaderControoler_zhaoxiangotong on this same object is checked.
    /// </summary>
    public void OnRawImageClick()
    {
        if(!GetComponent<ShaderControoler_zhaoxiangotong>().isStart)
        {
            inValidClick.InValid();
        }
    }
}
