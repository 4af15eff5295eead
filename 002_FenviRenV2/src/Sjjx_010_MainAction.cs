/*
 * Runs an egg-catching game. A basket follows the mouse, or the eye tracer when it is in use.
 * CreatEgg drops one egg from a random chicken per call. Catches and breaks arrive through
 * AddScore and ReduceScore, which update Score, the counts and then GameState. DelayCreatEgg only
 * starts an egg while is_stop_creat_egg is false. A full basket, a level win or five breaks set
 * that flag. ClearBasket, NextGame and ReplayGame clear it and resume dropping. LastGameScore
 * mirrors Score after every change.
 */
using System.Collections;
using System.Collections.Generic;
using Unity.Profiling.LowLevel.Unsafe;
using UnityEngine;
using UnityEngine.UI;

public class Sjjx_010_MainAction : MonoBehaviour
{
    public RectTransform basket_obj;
    public GameObject egg_prefab;
    public GameObject[] chicken_objs;
    public Transform canvas;
    public GameObject GameSuccessPanel;
    public GameObject FullEggTipsPanel;
    public GameObject[] basket_egg_grounp;
    public GameObject basketAnimata;
    public GameObject brokenEggAnimatePrefab;
    public GameObject voiceDownEggPrefab;
    public GameObject helpTips;
    public GameObject bigBasket;
    public AudioSource[] sounds;

    public UIFrameEventAction ui;
    public int GameNumber;  // 关卡标识

    private int CatchNumber; // 一个关卡成功次数
    private int BrokenNumber; // 一个关卡失败次数
    private int Score; // 分数
    /// <summary>
    /// Eggs shown in the basket. At 5, creation stops until ClearBasket empties it.
    /// </summary>
    private int BasketEggNumber;
    /// <summary>
    /// Only checked when DelayCreatEgg would start an egg. An egg already inside its coroutine
    /// still drops.
    /// </summary>
    private bool is_stop_creat_egg;

    // Start is called before the first frame update
    void Start()
    {
        FilePath.IsPLAY = true;

        bigBasket.GetComponent<Animation>().enabled = false;
        helpTips.SetActive(false);

        Score = 0;
        FenviRenV2.Engine.TreatManager.LastGameScore = Score;
        GameNumber = 1;
        ui.SetScoreText(Score.ToString());
        ui.SetGuanKaText(TipsController.Text("关卡") + "：" + GameNumber.ToString(), "");

        foreach (var sound in sounds)
        {
            sound.volume = Edata.VolSound();
        }

        GameSuccessPanel.SetActive(false);
        FullEggTipsPanel.SetActive(false);
        HideBasketEgg();

        DelayCreatEgg();
    }

    // Update is called once per frame
    void Update()
    {
        // Both run each frame. When the eye tracer is in use, its position is applied last and
        // wins.
        FollowMouse();
        FollowEyeTracer();
    }

    public void FollowMouse()
    {
        Vector3 mouse = Input.mousePosition;

        float y = basket_obj.anchoredPosition.y;

        // Scales screen x to a 1920-wide layout and clamps it at 450. For example, x 960 on a
        // 1280-wide screen gives 1440.
        mouse.x = mouse.x * 1920 / Screen.width;
        basket_obj.anchoredPosition = new Vector3(mouse.x < 450 ? 450 : mouse.x, y, 0);
    }

    public void FollowEyeTracer()
    {
        if (!BVEyeTracer.IsUseEyeTracering) return;

        float x = BVEyeTracer.tracerX;
        float y = basket_obj.anchoredPosition.y;

        x = x * 1920 / Screen.width;

        basket_obj.anchoredPosition = new Vector3(x < 450 ? 450 : x, y, 0);
    }

     public void DelayCreatEgg()
     {
        if(!is_stop_creat_egg)
        {
            // The tracer ring is hidden while eggs fall. It shows again when the basket fills or
            // the game is lost.
            if (BVEyeTracer.IsUseEyeTracering) BVEyeTracer.IsShowRing = false;

            StartCoroutine(CreatEgg());
        }
     }

    public IEnumerator CreatEgg()
    {
        yield return new WaitForSeconds(1f);

        int index = Random.Range(0, chicken_objs.Length);
        chicken_objs[index].GetComponent<Animator>().SetBool("isDownEgg", true);  // 播放动画
        GameObject sound = Instantiate(voiceDownEggPrefab);
        sound.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
        Destroy(sound, 2);
        yield return new WaitForSeconds(1);
        GameObject egg = Instantiate(egg_prefab);
        egg.transform.SetParent(canvas);
        egg.transform.localScale = new Vector3(1, 1, 1);
        
        // Gravity grows with the level: level 1 adds 5 to the egg's gravityScale, and level 3 adds
        // 15.
        var speed = GameNumber * 5f;
        egg.transform.GetComponent<Rigidbody2D>().gravityScale += speed;

        egg.transform.position = chicken_objs[index].transform.position; // 设置鸡蛋位置
        
        chicken_objs[index].GetComponent<Animator>().SetBool("isDownEgg", false); // 动画设置标识置否
    }

    // 增加次数
    public void AddScore(int count)
    {
        // CatchNumber grows by count but Score by one per call, so AddScore(2) adds two catches
        // and one point.
        CatchNumber += count;
        Score++;
        ui.SetScoreText(Score.ToString());

        // The basket is updated before GameState runs. With one catch per call, the 15th catch is
        // also the third full basket, so GameState then hides the full panel and empties the
        // basket.
        CheckBasketEgg();
        GameState();
        FenviRenV2.Engine.TreatManager.LastGameScore = Score;
    }

    // 减少次数
    public void ReduceScore(int count,bool checkSuccess)
    {
        // Score is clamped at 0, while BrokenNumber keeps counting toward the five that end the
        // game.
        Score--;

        if (Score < 0)
        {
            Score = 0;
        }

        ui.SetScoreText(Score.ToString());
        FenviRenV2.Engine.TreatManager.LastGameScore = Score;

        BrokenNumber += count;
        // Passing false skips the win check, so a break cannot trigger a level win.
        GameState(checkSuccess);
    }

    /// <summary>
    /// 处理了框里的蛋
    /// </summary>
    public void CheckBasketEgg()
    {
        BasketEggNumber++;
        DisplayBasketEgg();

        // From five eggs on, creation stops and the big basket animates until DelayClearBasket
        // empties it.
        if (BasketEggNumber>=5)
        {
            is_stop_creat_egg = true;
            FullEggTipsPanel.SetActive(true);
            bigBasket.GetComponent<Animation>().enabled = true; // 动画
            if (BVEyeTracer.IsUseEyeTracering) BVEyeTracer.IsShowRing = true;
        }
    }
    
    /// <summary>
    /// checkSuccess lets a miss skip the success check. Success fires at every multiple of 15 catches, so a
    /// level is won at 15, 30, 45 and so on.
    /// </summary>
    public void GameState(bool checkSuccess = true)
    {
        if (CatchNumber >= 15 && CatchNumber % 15 == 0 && checkSuccess)
        {
            is_stop_creat_egg = true; // 成功之后 停止继续创建鸡蛋

            GameSuccessPanel.SetActive(true);
            FullEggTipsPanel.SetActive(false);
            BasketEggNumber = 0; // 成功之后隐藏框里的蛋
            HideBasketEgg();
        }

        // Checked even when checkSuccess is false. Once BrokenNumber reaches 5, every later call
        // opens the game-over panel again.
        if (BrokenNumber >= 5)
        {
            is_stop_creat_egg = true; // 破碎之后 停止继续创建鸡蛋

            ui.OpenGameoverPanel();
            if (BVEyeTracer.IsUseEyeTracering) BVEyeTracer.IsShowRing = true;
        }
    }

    // 显示框里的蛋
    public void DisplayBasketEgg()
    {
        // Turns on the first BasketEggNumber egg objects and skips counts past the array length.
        // It never hides any, so HideBasketEgg does that.
        for (int i = 0; i < BasketEggNumber; i++)
        {
            if(i < basket_egg_grounp.Length)
            {
                Debug.Log("i = " + i);
                Debug.Log("BasketEggNumber = " + BasketEggNumber);

                basket_egg_grounp[i].SetActive(true);
            }
        }
    }

    // 隐藏框里的蛋
    public void HideBasketEgg()
    {
        for (int i = 0; i < basket_egg_grounp.Length; i++)
        {
            basket_egg_grounp[i].SetActive(false);          
        }
    }

    public void DelayClearBasket() // 清空框子
    {
        // Does nothing until the basket holds five eggs.
        if(BasketEggNumber >= 5)
        {
            StartCoroutine(ClearBasket());
        }
    }

    public IEnumerator ClearBasket()
    {
        basket_obj.gameObject.SetActive(false);

        basketAnimata.SetActive(true);

        yield return new WaitForSeconds(2f);// 动画结束之后

        basketAnimata.SetActive(false);

        basket_obj.gameObject.SetActive(true);
        FullEggTipsPanel.SetActive(false);

        // Counts and visuals are reset together after the animation, before creation resumes.
        BasketEggNumber = 0;  // 框子里的数据更新了
        HideBasketEgg();

        is_stop_creat_egg = false;
        DelayCreatEgg();

        bigBasket.GetComponent<Animation>().enabled = false;
        bigBasket.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, 0);
        if (BVEyeTracer.IsUseEyeTracering) BVEyeTracer.IsShowRing = false;
    }

    /// <summary>
    /// CatchNumber is kept, so the next win comes at the next multiple of 15. The higher level also
    /// makes eggs fall faster in CreatEgg.
    /// </summary>
    public void NextGame()
    {
        GameNumber++;

        ui.SetGuanKaText(GameNumber.ToString(), TipsController.Text("关卡") + "："); // 显示关卡
        GameSuccessPanel.SetActive(false);

        is_stop_creat_egg = false;
        DelayCreatEgg();
    }

    public void ReplayGame()
    {
        GameSuccessPanel.SetActive(false);
        ui.OpenGameoverPanel();

        is_stop_creat_egg = false;
        DelayCreatEgg();
    }
}
