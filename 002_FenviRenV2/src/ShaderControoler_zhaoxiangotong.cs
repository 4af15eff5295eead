/*
 * Couples the matching game to a split image driven by a MoveManager. Start configures the
 * MoveManager and its state queue, sets the material offsets and deals a board. Only then does it
 * set isStart, which Btn_zhaoyuanjin checks before accepting answers. Each frame, Update copies
 * the MoveManager offsets into the material's left and right vectors. BtnSanKaiClick and
 * BtnJiHeClick restart with model 1 or 2, and answers are forwarded to move.Right or move.Wrong.
 */
using UnityEngine;

public class ShaderControoler_zhaoxiangotong : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and read by Btn_zhaoyuanjin.
    /// </summary>
    public static ShaderControoler_zhaoxiangotong instance;

    public Material m;
    public bool isChoose;
    public int addNum;
    public int subNum;
    public UnityEngine.UI.Text Text_Tip01;
    public UnityEngine.UI.Text Text_Tip02;
    public bool isStart;
    public MoveManager move;

    void Awake()
    {
        instance = this;
        // Stays false until Start finishes, so earlier clicks are treated as invalid.
        isStart = false;
    }

    void Start()
    {
        move = GetComponent<MoveManager>();
        move.enableKeyBoard = true;
        move.state = 0;
        move.isContinue = true;
        move.stopTime = 0;

        

        move.bl_SanKai = GameParam.bl_SanKai;
        move.bl_JiHe = GameParam.bl_JiHe;
        move.isAuto = true;
        move.offset = 0;
        move.offsetBG = 0;
        // InitQueue runs before move.stateQueue.Dequeue here and in each restart handler, which
        // take the first state from that queue.
        move.model = 3;

        move.InitQueue();
        move.state = move.stateQueue.Dequeue();
        move.OnState7 = OnState7;
        move.InitMaxValue();

        //动态设置UV坐标
        m.SetVector("_OffsetL", new Vector4(-15.0f, 0.0f, 0, 0));
        m.SetVector("_OffsetR", new Vector4(15.0f, 0.0f, 0, 0));
        FilePath.IsPLAY = true;

        TipsController.Play("当一幅图变成两幅图时请点击笑脸");
        Text_Tip01.text = TipsController.Text("请点击与中间图案相同的图案!");
        GameController_zhaoxiangtong.instance.RefreshAnimal();
        isStart = true;
    }

    // Update is called once per frame
    void Update()
    {
        float l = 0.0f;
        float r = 0.0f;
        float t = 0.0f;
        float b = 0.0f;

        float ratio = (float)Screen.width / (float)Screen.height;
        // The two sides get mirrored offsets, with x from offsetBG and z from offset. For example,
        // offsetBG 2 and offset 3 give (-2,0,-3,0) and (2,0,3,0).
        l = -move.offsetBG;
        r = move.offsetBG;
        t = -move.offset;
        b = move.offset;
        m.SetVector("_OffsetL", new Vector4(l, 0.0f, t, 0));
        m.SetVector("_OffsetR", new Vector4(r, 0.0f, b, 0));

        Text_Tip02.text = move.OutPutString02();
    }

    public void CurrectEvent()
    {
        move.Right();
    }

    public void WrongEvent()
    {
        move.Wrong();
    }

    /// <summary>
    /// Same restart as Start, but with model 1, and without re-reading GameParam or touching
    /// keyboard settings.
    /// </summary>
    public void BtnSanKaiClick()
    {
        FilePath.IsPLAY = true;
        move.isAuto = true;
        move.offset = 0;
        move.offsetBG = 0;
        move.model = 1;
        move.InitQueue();
        move.state = move.stateQueue.Dequeue();
        move.OnState7 = OnState7;
        move.InitMaxValue();

        TipsController.Play("当一幅图变成两幅图时请点击笑脸");
        Text_Tip01.text = TipsController.Text("请点击与中间图案相同的图案!");
        GameController_zhaoxiangtong.instance.RefreshAnimal();
        isStart = true;
    }

    /// <summary>
    /// Model 2 counterpart of BtnSanKaiClick.
    /// </summary>
    public void BtnJiHeClick()
    {
        FilePath.IsPLAY = true;
        move.isAuto = true;
        move.offset = 0;
        move.offsetBG = 0;
        move.model = 2;
        move.InitQueue();
        move.state = move.stateQueue.Dequeue();
        move.OnState7 = OnState7;
        move.InitMaxValue();
        TipsController.Play("当一幅图变成两幅图时请点击笑脸");
        Text_Tip01.text = TipsController.Text("请点击与中间图案相同的图案!");
        GameController_zhaoxiangtong.instance.RefreshAnimal();
        isStart = true;
    }

    /// <summary>
    /// Restarts the state sequence with the current model but keeps the current board.
    /// </summary>
    public void SmalieClick()
    {
        move.ButtonReset();
        move.InitQueue();
        move.state = move.stateQueue.Dequeue();
        TipsController.Play("当一幅图变成两幅图时请点击笑脸");
    }

    public void OnState7()
    {
    }
}
