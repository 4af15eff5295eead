/*
 * Runs the exercise behind GameController_weixiaogou with two RandomPoint_Dog layer sets, one
 * automatic and one manual. Each frame, the active set's layer 1 is offset from a MoveManager.
 * Init picks a sprite and loads the state sequence for move.model. It gives layers 2 and 3 the
 * full or half offset in random order, recording the full one as OKLayer. A layer click or
 * BtnResetClick scores through the MoveManager and the level controller singleton, then rebuilds
 * the round. EnterTrainModel must run before Init, since it sets the model Init reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using FenviRenV2.Bahaviour;

public class ShaderController_weixiaogou : MonoBehaviour
{
    public float addNum;
    public int addScore;
    public RandomPoint_Dog zidong;
    public RandomPoint_Dog shoudong;
    public Sprite[] spriteArr;

    public Text resultText;
    private const float MOVESPEED = 15f;

    public int TrainType;  // 训练方式  0电脑控制 1操作手动控制
    public Text TrainTypeTxt;
    public GameObject btnGroup;
    public Text bottomTips;
    public MoveManager move;
    public bool isStart;
    public CanvasScaler scaler;
    public GameObject SwichButton;
    public GameObject ChoseBtn;
    public GameObject SmileBtn;
    /// <summary>
    /// Remaining train models. EnterTrainModel refills it only when it is empty.
    /// </summary>
    private Queue<int> trainModelQueue = new Queue<int>();

    /// <summary>
    /// Layer number, 2 or 3, that received the full-scale offset. A click on it counts as right.
    /// </summary>
    public int OKLayer;

    void Awake()
    {
        move = GetComponent<MoveManager>();
        move.enableDynamicSpeed = true;
        move.enableKeyBoard = false;
        move.state = 0;
        move.offset = 0;
        move.offsetBG = 0;
        move.enableKeyBoard = false;
        move.isAuto = true;
        Camera.main.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG", "0"));
        FenviRenV2.Engine.TreatManager.LastGameScore = 0;

        // Only the automatic set reports clicks. Manual rounds are judged in BtnResetClick
        // instead.
        zidong.onLayerClick += onLayerClick;
        zidong.Init();
        shoudong.Init();

        shoudong.gameObject.SetActive(false);
        zidong.gameObject.SetActive(true);


    }

    void Start()
    {
    }
    
	void Update ()
    {
      
        // Layer 1 follows move.offset on whichever set isAuto selects.
        if (move.isAuto)
        {
            zidong.SetOffset(1, move.offset);
        }
        else
        {
            shoudong.SetOffset(1, move.offset);
        }
                
    }

    public void Init()
    {
        // The same sprite goes on both candidate layers, so only their offsets tell them apart.
        int rIndex = Random.Range(0, spriteArr.Length);
        Sprite sp = spriteArr[rIndex];
        zidong.SetTexture(2, sp);
        zidong.SetTexture(3, sp);
        float ofs = 0f;

        move.isAuto = true;
        
        // Model 1 starts from max_polymerization and model 2 from negative max_dispersed. Any
        // other model leaves ofs at 0. The first queued state is taken at once, and the rest stay
        // queued, ending in 0.
        if (move.model == 1)
        {
            move.offset = 0f;
            move.offsetBG = 0;
            move.isContinue = false;
            move.stopTime = 0;

            move.stateQueue = new Queue<int>();
            move.stateQueue.Enqueue(2);
            move.stateQueue.Enqueue(4);
            move.stateQueue.Enqueue(6);
            move.stateQueue.Enqueue(4);
            move.stateQueue.Enqueue(1);
            move.stateQueue.Enqueue(7);
            move.stateQueue.Enqueue(0);

            move.state = move.stateQueue.Dequeue();
            ofs = move.max_polymerization;
        }
        if (move.model == 2)
        {
            move.offset = 0f;
            move.offsetBG = 0;
            move.isContinue = false;
            move.stopTime = 0;
            move.stateQueue = new Queue<int>();
            move.stateQueue.Enqueue(1);
            move.stateQueue.Enqueue(3);
            move.stateQueue.Enqueue(5);
            move.stateQueue.Enqueue(3);
            move.stateQueue.Enqueue(2);
            move.stateQueue.Enqueue(7);
            move.stateQueue.Enqueue(0);

            move.state = move.stateQueue.Dequeue();
            ofs = -move.max_dispersed;
        }
        

        // For example, r = [1,0] gives layer 2 ofs*1.0 and layer 3 ofs*0.5, so the loop sets
        // OKLayer to 2.
        List<float> scaleList = new List<float>() { 0.5f, 1.0f };
        List<int> r = CreateList();

        zidong.SetOffset(2, ofs * scaleList[r[0]]);
        zidong.SetOffset(3, ofs * scaleList[r[1]]);

        for (int i = 0; i < r.Count; i++)
        {
            // An exact comparison works here because 1.0 is stored exactly in the list.
            if (scaleList[r[i]] == 1)
            {
                OKLayer = i + 2;
                Debug.Log("OKLayer : " + OKLayer);
            }
        }
    }

    /// <summary>
    /// Sets up one manual round. Layer 1 is zeroed, layer 2 gets the model's starting offset,
    /// keyboard input is enabled and automatic motion is turned off.
    /// </summary>
    public void InitShouDong()
    {
        
        int rIndex = Random.Range(0, spriteArr.Length);
        Sprite sp = spriteArr[rIndex];
        shoudong.SetTexture(2, sp);

        float ofs = 0f;
        if (move.model == 1)
        {
            ofs = move.max_polymerization;
        }
        if (move.model == 2)
        {
            ofs = -move.max_dispersed;
        }
        
        shoudong.SetOffset(1, 0);
        shoudong.SetOffset(2, ofs);

        move.offset = 0;
        move.offsetBG = 0;

        move.enableKeyBoard = true;
        move.isAuto = false;
    }


    /// <summary>
    /// A wrong answer also advances to the next queued train model before the round is rebuilt. A
    /// right answer keeps the current model.
    /// </summary>
    void onLayerClick(int layer)
    {
        if (layer == OKLayer)
        {
            move.Right();

            dyd_003.NewLevelController_3dyd_003.instance.CorrectEvent();
        }
        else
        {
            move.Wrong();
            dyd_003.NewLevelController_3dyd_003.instance.WrongEvent();
            EnterTrainModel();
        }

        // Rebuilds the round for the mode in use, so play continues straight after scoring.
        if (move.isAuto)
            Init();
        else
            InitShouDong();
    }


    /// <summary>
    /// Returns 0 and 1 in random order by retrying repeats, for example 1,0.
    /// </summary>
    public List<int> CreateList()
    {
        List<int> list = new List<int>();

        int n = 0;
        while (n < 2)
        {
            int rIndex = Random.Range(0, 2);
            if (list.Contains(rIndex)) continue;
            else
            {
                list.Add(rIndex);
                n++;
            }
        }

        return list;
    }
    
    public void SwichTrainType()
    {
        // Toggles between automatic (0) and manual (1). It swaps the visible layer set and
        // buttons, then starts a round in the new mode.
        if(TrainType == 0)
        {
            TrainType = 1;
            TrainTypeTxt.text = TipsController.Text("切换至自动模式");
            btnGroup.SetActive(true);
            zidong.gameObject.SetActive(false);
            shoudong.gameObject.SetActive(true);
            SmileBtn.SetActive(false);
            InitShouDong();
        }
        else
        {
            TrainType = 0;
            TrainTypeTxt.text = TipsController.Text("切换至手动模式");
            btnGroup.SetActive(false);
            zidong.gameObject.SetActive(true);
            shoudong.gameObject.SetActive(false);
            SmileBtn.SetActive(true);
            Init();
        }
    }
    
    public void BtnResetClick()
    {
        Debug.Log("BtnResetClick...");
        float l = shoudong.GetOffset(1);
        float r = shoudong.GetOffset(2);
        
        // Right when the two manual offsets differ by at most 6. For example, 10 and 15 pass,
        // while 10 and 17 fail.
        if(Mathf.Abs(l-r)<=6)
        {
            move.Right();
            dyd_003.NewLevelController_3dyd_003.instance.CorrectEvent();
        }else
        {
            move.Wrong();
            dyd_003.NewLevelController_3dyd_003.instance.WrongEvent();
        }
        InitShouDong();
    }
    
    /// <summary>
    /// Resets the MoveManager, then deals a new automatic round.
    /// </summary>
    public void BtnSmileClick()
    {
        move.ButtonReset();
        Init();
    }
    
    public void EnterTrainModel()
    {
        // Refills only when empty, with bl_SanKai ones followed by bl_JiHe twos. For example, 2
        // and 1 give 1,1,2 before the next refill. If both counts are 0, Dequeue throws on the
        // empty queue.
        if(trainModelQueue.Count==0)
        {
            for(int i = 0;i<GameParam.bl_SanKai;i++)
            {
                trainModelQueue.Enqueue(1);
            }
            for(int j = 0;j< GameParam.bl_JiHe; j++)
            {
                trainModelQueue.Enqueue(2);
            }
        }
        move.model = trainModelQueue.Dequeue();
    }
}
