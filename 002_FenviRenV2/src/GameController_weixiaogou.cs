/*
 * Drives the prompt text and play flag for the exercise that ShaderController_weixiaogou runs.
 * Start loads three prompts, takes a train model from the queue, sets the starting scale and calls
 * Init. BtnStartChose restarts with a chosen model. Each frame, Update picks a prompt from the
 * train type, the MoveManager's motion and the level controller's isOver flag. It sets
 * FilePath.IsPLAY to match and shows the MoveManager's status line.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController_weixiaogou : MonoBehaviour
{
    public GameObject sankaiBtn;
    public GameObject jiheBtn;
    public GameObject Text_Tip;
    public GameObject SwichButton;
    public Text bottomTips;
    public ShaderController_weixiaogou controller;
    
    public string str0;
    public string str1;
    public string str2;
    void Awake()
    {
        // Set in Awake so a prompt shows before Update starts overwriting it each frame.
        Text_Tip.GetComponent<Text>().text = TipsController.Text("请先点击散开/集合训练按钮");
    }

    // Use this for initialization
    public void Start()
    {
        str0 = TipsController.Text("请手动调整小狗，使之与食物在同一个平面");
        str1 = TipsController.Text("图像运动中,请等待...");
        str2 = TipsController.Text("请选择与小狗在同一平面的食物!");

        // EnterTrainModel sets move.model, which Init reads to choose its state sequence and
        // starting offset, so it must run before Init.
        controller.EnterTrainModel();

        MoveManager move = controller.move;
        move.scale_init = 0.5f;
        move.InitMaxValue();
        controller.isStart = true;
        controller.Init();
        SwichButton.SetActive(false);
    }

    public void BtnStartChose(bool b)
    {
        MoveManager move = controller.move;
        // b true selects model 2 and false selects model 1. Init then builds the matching state
        // queue.
        if (b)
        {
            move.model = 2;
        }
        else
        {
            move.model = 1;
        }
        move.scale_init = 0.5f;
        move.InitMaxValue();
        controller.isStart = true;

        controller.Init();
        SwichButton.SetActive(false);
    }

	void Update ()
    {
        if (!controller.isStart)
            return;

        // TrainType 1 is the manual mode, so its prompt stays whether or not anything is moving.
        if (controller.TrainType == 1)
        {
            Text_Tip.GetComponent<Text>().text = str0;
            FilePath.IsPLAY = true;
        }
        else
        {
            if (controller.move.isMoving)
            {
                Text_Tip.GetComponent<Text>().text = str1;
                FilePath.IsPLAY = true;
            }
            else
            {
                // This branch is only reached when nothing is moving, so isOver alone decides
                // between the selection prompt and clearing FilePath.IsPLAY.
                if (!dyd_003.NewLevelController_3dyd_003.instance.isOver && !controller.move.isMoving)
                {
                    Text_Tip.GetComponent<Text>().text = str2;
                    FilePath.IsPLAY = true;
                }
                else
                {
                    FilePath.IsPLAY = false;
                }
            }
        }

        

        // Refreshed every frame once isStart is set, whichever branch ran above.
        bottomTips.text = controller.move.OutPutString01();
    }
}
