/*
 * Runs the course screen of the lobby. It lists training scenes from SceneManager in a fixed pool
 * of pre-built list entries, scrolls that list with held buttons or the joystick, and writes
 * dropdown choices into the current stage's treatment plan and into GameParam. ShowScences filters
 * the scenes by TreatManager.currentStage, ShowScencesCheck lists every scene except mainscene,
 * and both pass their result to ShowSceneList. TipsEyeRule2 shows a one-shot eye prompt guarded by
 * GameParam.IsTipsEyeRule, and the prompt's OK callback runs PlayTipAudio, which plays the stage
 * intro and sets the matching TipsAudio flag.
 */
using FenviRenV2.Engine;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


//主界面-课程
public class Lobby2 : MonoBehaviour
{
    public List<GameObject> gameUnitList = new List<GameObject>();
    public AudioClip[] audioClips = new AudioClip[5];
    public bool TipsEye3Left = false;
    public bool TipsEye3Right = false;
    public bool TipsEye4Left = false;
    public bool TipsEye4Right = false;
    /// <summary>
    /// PlayTipAudio sets one of these flags for the stage whose intro has played, and Awake clears
    /// all five.
    /// </summary>
    public bool TipsAudio0 = false;
    public bool TipsAudio1 = false;
    public bool TipsAudio2 = false;
    public bool TipsAudio3 = false;
    public bool TipsAudio4 = false;
    public ScrollRect ScrollRect;

    /// <summary>
    /// Held-button flags. BtnLeftDown/Up and BtnRightDown/Up set and clear them, and Update reads
    /// them every frame.
    /// </summary>
    public bool isScrollLeft = false;
    public bool isScrollRight = false;
    /// <summary>
    /// Scroll speed in UI units per second.
    /// </summary>
    public float moveSpeed = 500f;


    public GameObject EyeValue;
    public Dropdown dropdownEyeValue;
    public Dropdown dropdownBLValue;
    public Button btnLeft;
    public Button btnRight;
    public MainScene mainScene;


    // Start is called before the first frame update
    void Awake()
    {
        // Clearing the flags in Awake means a value saved as true in the scene does not carry into
        // play.
        TipsAudio0 = false;
        TipsAudio1 = false;
        TipsAudio2 = false;
        TipsAudio3 = false;
        TipsAudio4 = false;
    }
    void Start()
    {
    }


    private void OnEnable()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Scrolling left moves the content right and is clamped at x = 0, so the first entry stays
        // at the left edge. At 500 units per second and 0.02 s frames, each frame moves 10 units.
        if (isScrollLeft || JoystickWatcher.XValue < 0)
        {
            Vector2 position = ScrollRect.content.anchoredPosition;
            position.x = Mathf.Min(position.x + moveSpeed * Time.deltaTime, 0);
            ScrollRect.content.anchoredPosition = position;
        }
        if (isScrollRight || JoystickWatcher.XValue > 0)
        {
            Vector2 position = ScrollRect.content.anchoredPosition;
            // Scrolling right is clamped at -5000. This fixed bound does not change with the
            // number of active entries.
            position.x = Mathf.Max(position.x - moveSpeed * Time.deltaTime, -5000);
            ScrollRect.content.anchoredPosition = position;
        }
    }

    public void OnEyeValueChange()
    {
        int value = dropdownEyeValue.value;

        Debug.Log("OnEyeValueChange:" + value);
        TreatManager.TreatPlan tp = TreatManager.GetTreatInfoByStage(TreatManager.currentStage);

        // Value 0 and any unexpected value both map to "双眼". Values 1 and 2 map to the single-eye
        // labels that TipsEyeRule2 compares against later.
        switch (value)
        {
            case 0:
                tp.trainEyeType = "双眼";
                break;
            case 1:
                tp.trainEyeType = "右眼";
                break;
            case 2:
                tp.trainEyeType = "左眼";
                break;
            default:
                tp.trainEyeType = "双眼";
                break;
        }
    }

    public void OnBLValueChange()
    {
        int value = dropdownBLValue.value;
        // Maps the seven dropdown positions to a bl_JiHe/bl_SanKai pair; for example, position 4
        // sets 3 and 1. Any other value leaves both GameParam fields as they were.
        switch (value)
        {
            case 0:
                GameParam.bl_JiHe = 1;
                GameParam.bl_SanKai = 0;
                break;
            case 1:
                GameParam.bl_JiHe = 1;
                GameParam.bl_SanKai = 1;
                break;
            case 2:
                GameParam.bl_JiHe = 1;
                GameParam.bl_SanKai = 2;
                break;
            case 3:
                GameParam.bl_JiHe = 1;
                GameParam.bl_SanKai = 3;
                break;
            case 4:
                GameParam.bl_JiHe = 3;
                GameParam.bl_SanKai = 1;
                break;
            case 5:
                GameParam.bl_JiHe = 2;
                GameParam.bl_SanKai = 1;
                break;
            case 6:
                GameParam.bl_JiHe = 0;
                GameParam.bl_SanKai = 1;
                break;
            default:
                break;
        }
    }

    public void ShowScences()
    {
        List<SceneInfo> sceneList = new List<SceneInfo>();
        //遍历场景管理器
        foreach (var item in SceneManager.sceneInfos)
        {
            // The scene's treatmentType is cast to int and compared with the numeric stage, so the
            // enum order must line up with the stage numbers. The list keeps the order in which
            // SceneManager.sceneInfos is enumerated.
            if ((int)(item.Value.treatmentType) == TreatManager.currentStage)
            {
                sceneList.Add(item.Value);
            }
        }
        ShowSceneList(sceneList);
    }

    public void Uploading()
    {

    }

    public void ShowScencesCheck()
    {
        List<SceneInfo> sceneList = new List<SceneInfo>();
        //遍历场景管理器
        foreach (var item in SceneManager.sceneInfos)
        {
            //赋值给临时场景，并屏蔽主场景
            if (item.Value.sceneName != "mainscene")
            {
                sceneList.Add(item.Value);
            }
        }
        ShowSceneList(sceneList);
    }

    public void ShowSceneList(List<SceneInfo> sceneList)
    {
        // The list entries are pre-built children of Content. Scenes beyond the child count are
        // not shown, and children beyond the scene count are hidden.
        Transform txtContent = transform.Find("游戏列表/Viewport/Content");
        Transform transIcons = transform.parent.Find("Icons");


        for (int i = 0; i < txtContent.childCount; i++)
        {
            GameObject gameUnit = txtContent.GetChild(i).gameObject;
            if (i < sceneList.Count)
            {
                gameUnit.SetActive(true);
                var sceneInfo = sceneList[i];
                // The icon is looked up by iconName under the sibling Icons object. If no child
                // has that name, Find returns null and the GetComponent call on this line throws.
                Sprite sprite = transIcons.Find(sceneInfo.iconName).GetComponent<Image>().sprite;
                Image btnStarImage = gameUnit.transform.Find("btnStar/Image").GetComponent<Image>();
                Text btnBlueText = gameUnit.transform.Find("btnBlue/Text").GetComponent<Text>();
                string content = TipsController.Text(sceneInfo.sceneSCName);
                btnStarImage.sprite = sprite;
                btnBlueText.text = content;
                btnBlueText.fontStyle = FontStyle.Normal;
                var btnBlueRec = gameUnit.transform.Find("btnBlue").rectTransform();

                if (TipsController.curr_words_key == "en")
                {
                    btnBlueText.fontSize = 23;
                    // English labels get about half a font size per character plus 40, with a
                    // floor of 130. A 10-character title gives 23*10/2+40 = 155. A 3-character
                    // title gives 74, which is raised to 130.
                    int width = btnBlueText.fontSize * content.Length / 2 + 40;
                    btnBlueText.rectTransform.sizeDelta = new Vector2(0, 0);
                    if (width < 130)
                    {
                        width = 130;
                    }
                    btnBlueRec.sizeDelta = new Vector2(width, 75);
                }
                else
                {
                    btnBlueText.fontSize = 30;
                    // Other languages get a full font size per character plus 60, with no floor;
                    // for example, 4 characters give 30*4+60 = 180.
                    btnBlueRec.sizeDelta = new Vector2(btnBlueText.fontSize * content.Length + 60, 75);

                }


                GameUnit scb = gameUnit.GetComponent<GameUnit>();
                // The entry's GameUnit holds the name of the scene this entry stands for. Hidden
                // entries get an empty name instead.
                scb.scenceName = sceneInfo.sceneName;

                // The joystick badge is only updated when joysticks are in use. Otherwise any
                // badge created earlier keeps whatever state it was left in.
                if (JoystickWatcher.IsUseJoySticks)
                {
                    var joystickBadge = scb.transform.Find("SupportJoySticks");
                    if (sceneInfo.IsSupportJoySticks)
                    {
                        if (joystickBadge == null)
                        {
                            // Each entry gets its badge once. Later calls find the same badge
                            // again by the name "SupportJoySticks", and it sits 70 units below the
                            // blue button.
                            GameObject CreateImage = new GameObject() { name = "SupportJoySticks" };  //Create the GameObject
                            CreateImage.transform.SetParent(scb.transform);    //Setting the parent of Image -- Canvas and this script in same object
                            CreateImage.transform.SetAsLastSibling(); // display in front of panel, of others, may be cover the other ui
                            CreateImage.AddComponent<RectTransform>();  //Add the rect transform.
                            CreateImage.GetComponent<RectTransform>().sizeDelta = new Vector2(70, 70);
                            CreateImage.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(btnBlueRec.anchoredPosition3D.x, btnBlueRec.anchoredPosition3D.y - 70, 0);
                            CreateImage.AddComponent<Image>();   //Add Image component
                            CreateImage.GetComponent<Image>().sprite = mainScene.SupportJoySticks; //Set Image sprite
                            CreateImage.transform.localScale = new Vector3(1f, 1f, 1f);

                            CreateImage.SetActive(false);
                            CreateImage.SetActive(true);
                        }
                        else
                        {
                            // A reused badge is repositioned on every call to follow the blue
                            // button's current anchored position.
                            joystickBadge.gameObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(btnBlueRec.anchoredPosition3D.x, btnBlueRec.anchoredPosition3D.y - 70, 0);

                            joystickBadge.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        if (joystickBadge != null)
                            joystickBadge.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                // Clearing the name stops a hidden entry from keeping the scene it held in an
                // earlier listing.
                gameUnit.GetComponent<GameUnit>().scenceName = string.Empty;
                gameUnit.SetActive(false);
            }
        }
    }

    public void PlayTipAudio()
    {
        // Stages 0 to 4 each play their own intro clip and set the matching flag. Any other stage
        // plays nothing.
        if (TreatManager.currentStage == 0)
        {
            TipsController.Play("进入同时视");
            TipsAudio0 = true;
        }
        if (TreatManager.currentStage == 1)
        {
            TipsController.Play("进入融合视");
            TipsAudio1 = true;
        }
        if (TreatManager.currentStage == 2)
        {
            TipsController.Play("进入立体视");
            TipsAudio2 = true;
        }
        if (TreatManager.currentStage == 3)
        {
            TipsController.Play("进入视觉精细");
            TipsAudio3 = true;
        }
        if (TreatManager.currentStage == 4)
        {
            TipsController.Play("进入视觉刺激");
            TipsAudio4 = true;
        }
    }
    /// <summary>
    /// Down sets the flag and Up clears it, so the list keeps scrolling for exactly as long as the
    /// button is held.
    /// </summary>
    public void BtnLeftDown()
    {
        isScrollLeft = true;
    }
    public void BtnLeftUp()
    {
        isScrollLeft = false;
    }
    public void BtnRightDown()
    {
        isScrollRight = true;
    }
    public void BtnRightUp()
    {
        isScrollRight = false;
    }


    public void TipsEyeRule2()
    {

        // IsTipsEyeRule works as a one-shot latch. The first call clears it and goes on to the
        // prompt, and later calls return at once until something sets the flag again.
        if (GameParam.IsTipsEyeRule)
            GameParam.IsTipsEyeRule = false;
        else
            return;

        TreatManager.TreatPlan tp = TreatManager.GetTreatInfoByStage(TreatManager.currentStage);
        // Projects 1 to 3 skip the eye-type prompts entirely and show the glasses prompt instead,
        // and only on the move from state 2 to state 3.
        if(tp.Projectid==1|| tp.Projectid == 2 || tp.Projectid == 3)
        {
            if (MainScene.fromState == 2 && MainScene.toState == 3)
            {
                // The stage intro waits until OK is pressed, while the spoken prompt on the next
                // line starts right away.
                MessageBox.ShowMessageBox("请配戴<color=blue>右蓝</color><color=red>左红</color>3D眼镜进行训练", () => { PlayTipAudio();}, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
                TipsController.Play("请佩戴右蓝左红3D眼镜进行训练");
            }
        }       
        else if (tp.trainEyeType == "右眼+左眼")
        {
            // The combined eye type picks its prompt by eyeCompletedStatus: 0 means the first eye
            // and 1 the second. Any other status shows nothing.
            if (tp.eyeCompletedStatus == 0)
            {

                MessageBox.ShowMessageBox("开始右眼训练（请遮盖左眼）", () => {PlayTipAudio(); }, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
                TipsController.Play("开始右眼训练（请遮盖左眼）");
            }
            if (tp.eyeCompletedStatus == 1)
            {
                MessageBox.ShowMessageBox("开始左眼训练（请遮盖右眼）", () => {PlayTipAudio(); }, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
                TipsController.Play("开始左眼训练（请遮盖右眼）");
            }
        }
        else
        {
            // If trainEyeType matches none of the three labels, no prompt is shown and
            // PlayTipAudio is never reached.
            if (tp.trainEyeType == "右眼")
            {
                MessageBox.ShowMessageBox("开始右眼训练（请遮盖左眼）", () => {PlayTipAudio(); }, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
                TipsController.Play("开始右眼训练（请遮盖左眼）");
            }
            if (tp.trainEyeType == "左眼")
            {
                MessageBox.ShowMessageBox("开始左眼训练（请遮盖右眼）", () => {PlayTipAudio(); }, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
                TipsController.Play("开始左眼训练（请遮盖右眼）");
            }
            if (tp.trainEyeType == "双眼")
            {
                MessageBox.ShowMessageBox("开始双眼训练（双眼同时）", () => { PlayTipAudio(); }, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
                TipsController.Play("开始双眼训练（双眼同时）");
            }
        }

    }

}
