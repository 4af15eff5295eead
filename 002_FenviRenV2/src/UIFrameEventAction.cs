/*
 * Runs the in-game HUD frame. Awake finds the child widgets by fixed hierarchy paths and wires the
 * joystick callbacks. Start shows or hides each widget from the Enable flags and restores the
 * tip-audio setting saved for the current scene. Public methods let game code write HUD text, open
 * the help, rank and game-over panels, replay the round, or return to the main scene.
 * Time.timeScale is shared state: the help toggle pauses and resumes it, while replay, close-help
 * and return reset it to 1. The On7Down callback toggles a joystick mode that links the enabled
 * top-right buttons into a ring and routes the A button to the selected one.
 */
using DG.Tweening;
using FenviRenV2.Engine;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIFrameEventAction : MonoBehaviour
{
    /// <summary>
    /// These flags are read in Start to set visibility, and read again by LinekJoyStickMap each
    /// time joystick mode turns on. Changing them after Start, for example through SetAllEnables,
    /// alters only which buttons the joystick ring includes, not what is shown.
    /// </summary>
    public bool EnableTipsPanel;
    public bool EnableTimeText;
    public bool EnableRankPanel;
    public bool EnableScoreText;
    public bool EnableGuanKaText;
    public bool EnableCloseBtn;
    public bool EnableStopTips;
    public bool EnableArrowPad;
    public bool EnableFusionPad;
    [HideInInspector]
    public GameObject TimeText;
    [HideInInspector]
    public GameObject GuanKaText;
    [HideInInspector]
    public GameObject ScoreText;
    [HideInInspector]
    public GameObject TipsPanel;
    [HideInInspector]
    public GameObject TipsBtn;
    [HideInInspector]
    public GameObject RankTpisBtn;
    [HideInInspector]
    public GameObject QuitGame;
    [HideInInspector]
    public GameObject GameOverPanel;
    [HideInInspector]
    public GameObject StopTipsSound;
    public GameObject stopSoundImage;
    [HideInInspector]
    public GameObject ArrowPad;
    [HideInInspector]
    public GameObject FusionPad;

    public Text TipsTextCN;
    public TextMeshProUGUI TipsTextEN;
    /// <summary>
    /// Expected to be "open" or "stop". Start loads it from the per-scene key
    /// "tips.&lt;sceneName&gt;" with a default of "open", and StopTips writes it back.
    /// </summary>
    GameObject TipsTextInner;
    AudioSource TipsAudioSource;
    string isOpenTip;

    /// <summary>
    /// currNode is the button currently highlighted in joystick mode. prevNode only holds the old
    /// node while a move swaps the OnLost and OnSelect calls.
    /// </summary>
    JoystickMapAction currNode;
    JoystickMapAction prevNode;

    /// <summary>
    /// Fixed slots: 0 quit, 1 help, 2 rank, 3 tip sound. LinekJoyStickMap relies on this order when
    /// it builds the ring.
    /// </summary>
    public JoystickMapAction[]joystickMapActions = new JoystickMapAction[4];

    public bool IsActiveJoyStick = false;

    public Action BackGameJoyStick;

    public AudioSource audioWin;

    private void Awake()
    {
        // Transform.Find returns null for a missing path, so renaming any of these children makes
        // Awake throw a NullReferenceException.
        this.QuitGame = this.transform.Find("RightTop/Position1/QuitGame").gameObject;
        this.TipsBtn = this.transform.Find("RightTop/Position2/HelpTipsBtn").gameObject;
        this.RankTpisBtn = this.transform.Find("RightTop/Position3/RankTipsBtn").gameObject;
        this.StopTipsSound = this.transform.Find("RightTop/Position4/StopTips").gameObject;
        this.TimeText = this.transform.Find("LeftTop/TimeText").gameObject;
        this.ScoreText = this.transform.Find("LeftTop/ScoreText").gameObject;
        this.GuanKaText = this.transform.Find("LeftTop/GuanKaText").gameObject;
        this.TipsPanel = this.transform.Find("TipsPanel").gameObject;
        this.GameOverPanel = this.transform.Find("GameOverPanel").gameObject;
        this.ArrowPad = this.transform.Find("ArrowPad").gameObject;
        this.stopSoundImage = this.StopTipsSound.transform.Find("sound/closeSound").gameObject;
        this.TipsAudioSource  = this.TipsPanel.GetComponent<AudioSource>();
        TreatManager.lastTrainTime = DateTime.Now;

        // Each slot pairs a button object with the action that the A button runs while that button
        // is selected.
        joystickMapActions[0] = JoystickMapAction.Init(null, null, BackMainGame, QuitGame);
        joystickMapActions[1] = JoystickMapAction.Init(null, null, OpenHelpTips, TipsBtn);
        joystickMapActions[2] = JoystickMapAction.Init(null, null, OpenRankPanel, RankTpisBtn);
        joystickMapActions[3] = JoystickMapAction.Init(null, null, StopTips, StopTipsSound);
        // These are plain assignments, so they replace any handler already registered on
        // JoystickWatcher.
        JoystickWatcher.On7Down = ActiveJoyStick;
        JoystickWatcher.OnXDown = BackMainGame;
        // audioWin must be assigned in the prefab, because it is used here before Start runs.
        audioWin.volume = Edata.VolSound();
    }

    private void Start()
    {
        // The same key is written by StopTips, so each scene keeps its own tip-sound choice.
        string tipKey = "tips." + SceneManager.currentSceneInfo.sceneName;
        isOpenTip = Edata.GetData(tipKey, "open");
        SetTipState();
        #region 显示隐藏功能区
        if (!this.EnableTimeText)
        {
            this.TimeText.SetActive(false);
        }
        else
        {
            this.TimeText.SetActive(true);
        }
        if (!this.EnableScoreText)
        {
            this.ScoreText.SetActive(false);
        }
        else
        {
            this.ScoreText.SetActive(true);
        }
        if (!this.EnableGuanKaText)
        {
            this.GuanKaText.SetActive(false);
        }
        else
        {
            this.GuanKaText.SetActive(true);
        }

        // Buttons are hidden through their parent slot, so the whole position cell disappears
        // along with its button.
        if (!this.EnableCloseBtn)
        {
            this.QuitGame.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            this.QuitGame.transform.parent.gameObject.SetActive(true);
        }

        if (!this.EnableStopTips)
        {
            this.StopTipsSound.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            this.StopTipsSound.transform.parent.gameObject.SetActive(true);
        }

        if (this.EnableTipsPanel)
        {
            this.TipsBtn.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            this.TipsBtn.transform.parent.gameObject.SetActive(false);
        }

        // The rank button here and the one on the game-over panel stay hidden when running
        // Offline, whatever EnableRankPanel says.
        if (Loading.softWareType == SoftWareType.Offline)
        {
            this.RankTpisBtn.transform.parent.gameObject.SetActive(false);
            this.transform.Find("GameOverPanel/RankBtn").gameObject.SetActive(false);
        }
        else if (!EnableRankPanel)
        {
            this.RankTpisBtn.transform.parent.gameObject.SetActive(false);
            this.transform.Find("GameOverPanel/RankBtn").gameObject.SetActive(false);
        }
        else
        {
            this.RankTpisBtn.transform.parent.gameObject.SetActive(true);
            this.transform.Find("GameOverPanel/RankBtn").gameObject.SetActive(true);
        }

        if (!this.EnableArrowPad)
        {
            this.ArrowPad.SetActive(false);
        }
        else
        {
            this.ArrowPad.SetActive(true);
        }
        #endregion

        // Set on every HUD start; it is a global application setting.
        Application.targetFrameRate = 60;
    }

    private void Update()
    {
    }
    /// <summary>
    /// 停止暂停音效
    /// </summary>
    public void StopTips()
    {
        // Flips between "open" and "stop". Any other stored value is left as it is, but it is
        // still applied and saved.
        if (isOpenTip == "open")
        {
            isOpenTip = "stop";
            
        }
        else if(isOpenTip == "stop")
        {
            isOpenTip = "open";
        }
        SetTipState();
        Edata.SetData($"tips.{SceneManager.currentSceneInfo.sceneName}", isOpenTip);
    }




    /// <summary>
    /// 退出游戏（返回主界面）
    /// </summary>
    public void OnBtnQuitClick()
    {
        BackMainGame();
    }

    /// <summary>
    /// Acts only under eye tracing, where the pointer-down event serves as the click.
    /// </summary>
    public void OnBtnQuitDown()
    {
        if (BVEyeTracer.IsUseEyeTracering)
        {

            BackMainGame();
        }
    }

    /// <summary>
    /// 重玩游戏
    /// </summary>
    public void ReplayGame()
    {
        // Unpauses first so that the replayed round does not start frozen by the help toggle.
        Time.timeScale = 1;

        // Uploads the finished round's record before the new round's bar resets its start time.
        TreatManager.UpgameRecordLogInGame();
        // When no GlobleEventSystem object exists, the replay request is skipped silently, but the
        // score is still reset below.
        if (GameObject.Find("GlobleEventSystem") != null)
        {
            GameObject.Find("GlobleEventSystem").GetComponent<GlobleEvent>().ReplayGame();
        }
        TreatManager.LastGameScore = 0;
    }

    //排行榜接口方法
    public void OpenRankPanel()
    {
        if(GameObject.Find("GlobleEventSystem") != null)
        {
            GameObject.Find("GlobleEventSystem").GetComponent<GlobleEvent>().OpenRankPanel();
        }
    }

    //帮助按钮接口方法
    public void OpenHelpTips()
    {

        // Works as a toggle: an open panel is closed and its audio stopped; otherwise the text is
        // filled for the current language and the panel is shown.
        if (this.TipsPanel.activeInHierarchy)
        {
            this.TipsPanel.SetActive(false);
            TipsController.StopPlay();
        }
        else
        {
            if(TipsController.curr_words_key == "cn")
            {
                TipsTextCN.text = TipsController.TipsText();
                // Short Chinese tips are centred and longer ones are left-aligned. For example, a
                // 10-character tip is centred, while a 40-character tip is left-aligned.
                if(TipsTextCN.text.Length < 25)
                {
                    TipsTextCN.alignment = TextAnchor.MiddleCenter;
                }
                else
                {
                    TipsTextCN.alignment = TextAnchor.MiddleLeft;
                }
                TipsTextCN.gameObject.SetActive(true);
                TipsTextEN.gameObject.SetActive(false);
            }
            else if(TipsController.curr_words_key == "en")
            {
                TipsTextCN.gameObject.SetActive(false);
                TipsTextEN.gameObject.SetActive(true);
                TipsTextEN.text = TipsController.TipsText();
            }
            else
            {
                TipsTextCN.gameObject.SetActive(false);
                TipsTextEN.gameObject.SetActive(true);
                TipsTextEN.text = TipsController.TipsText();
            }
            this.TipsPanel.SetActive(true);
            TipsController.TipsAudio();
        }
        // Pause is toggled on its own, apart from the panel state. At scale 1 the game pauses
        // unless eye tracing is in use. At scale 0 it resumes. Any other scale is left unchanged.
        if (Time.timeScale == 1)
        {
            if (!BVEyeTracer.IsUseEyeTracering)
            {

                Time.timeScale = 0;
            }
        }
        else if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }

    }

    public void PlayHelpTips()
    {
        TipsController.TipsAudio();
    }
    public void StopPlayHelpTips()
    {
        TipsController.StopPlay();
    }
    //帮助按钮取消接口方法
    public void CloseHelpTips()
    {
        // Unlike OpenHelpTips, this always resumes time, even if the game was paused before the
        // panel opened.
        this.TipsPanel.SetActive(false);
        Time.timeScale = 1;
        TipsController.StopPlay();
    }


    //游戏进行中提示文本的方法
    /// <summary>
    /// 设置分数文字
    /// </summary>
    /// <param name="score"></param>
    public void SetScoreText(string score)
    {
        // Each left-top widget has its title at child 0 and its value at child 1. This setter
        // changes only the value.
        this.ScoreText.transform.GetChild(1).GetComponent<Text>().text = score;
    }


    /// <summary>
    /// 设置时间文字
    /// </summary>
    /// <param name="txt"></param>
    public void SetTimeText(string txt)
    {
        this.TimeText.transform.GetChild(1).GetComponent<Text>().text = txt;

    }

    /// <summary>
    /// 设置关卡提示文字
    /// </summary>
    /// <param name="txt"></param>
    public void SetGuanKaText(string txt, string title = "")
    {
        // Uses background sprite 2 for this widget, with an empty title unless one is given.
        SetTitleAndValue3(title, txt, 2);
    }
    /// <summary>
    /// 设置时间文字及相关，1，2，3都可使用
    /// </summary>
    /// <param name="title">标题文本</param>
    /// <param name="val">文本数据</param>
    /// <param name="spriteIndex">背景图索引，设计图对应，0，1，2</param>
    public void SetTitleAndValue1(string title, string val, int spriteIndex)
    {
        TimeText.transform.GetChild(0).GetComponent<Text>().text = title;
        TimeText.transform.GetChild(1).GetComponent<Text>().text = val;
        // spriteIndex indexes SpritesTopLeft, so a value past the array's length throws.
        TimeText.GetComponent<Image>().sprite = SpritesTopLeft[spriteIndex];
    }

    /// <summary>
    /// 设置分数文字及相关，1，2，3都可使用
    /// </summary>
    /// <param name="val">文本数据</param>
    /// <param name="spriteIndex">背景图索引，设计图对应，0，1，2</param>
    public void SetTitleAndValue2(string title, string val, int spriteIndex)
    {
        ScoreText.transform.GetChild(0).GetComponent<Text>().text = title;
        ScoreText.transform.GetChild(1).GetComponent<Text>().text = val;
        ScoreText.GetComponent<Image>().sprite = SpritesTopLeft[spriteIndex];
    }

    /// <summary>
    /// 设置关卡文字及相关，1，2，3都可使用
    /// </summary>
    /// <param name="val">文本数据</param>
    /// <param name="spriteIndex">背景图索引，设计图对应，0，1，2</param>
    public void SetTitleAndValue3(string title, string val, int spriteIndex)
    {
        GuanKaText.transform.GetChild(0).GetComponent<Text>().text = title;
        GuanKaText.transform.GetChild(1).GetComponent<Text>().text = val;
        GuanKaText.GetComponent<Image>().sprite = SpritesTopLeft[spriteIndex];
    }
    /// <summary>
    /// 打开游戏结束界面
    /// </summary>
    public void OpenGameoverPanel()
    {
        // Clears the global play flag before the panel is shown.
        FilePath.IsPLAY = false;
        this.GameOverPanel.SetActive(true);
    }

    /// <summary>
    /// 关闭游戏结束界面
    /// </summary>
    public void CloseGameoverPanel()
    {
        this.GameOverPanel.SetActive(false);
    }

    /// <summary>
    /// 设置所有能的开关
    /// </summary>
    /// <param name="isEnable"></param>
    public void SetAllEnables(bool isEnable)
    {
        // Changes only the flags. Called after Start, it no longer changes visibility.
        EnableTipsPanel = isEnable;
        EnableTimeText = isEnable;
        EnableRankPanel = isEnable;
        EnableScoreText = isEnable;
        EnableGuanKaText = isEnable;
        EnableCloseBtn = isEnable;
        EnableStopTips = isEnable;
        EnableArrowPad = isEnable;
        EnableFusionPad = isEnable;
    }


    public void BackMainGame()
    {
        // The rank panel is destroyed immediately and its reference is cleared, so a later null
        // check sees it as gone. The help panel is only hidden.
        if (GlobleEvent._instance.rankPanel != null)
        {
            DestroyImmediate(GlobleEvent._instance.rankPanel.gameObject);
            GlobleEvent._instance.rankPanel = null;
        }
        if (GlobleEvent._instance.helpPanel != null)
        {
            GlobleEvent._instance.helpPanel.gameObject.SetActive(false);
        }
        // Restores the visible default cursor and unpauses time, so the main scene does not
        // inherit a hidden cursor or a frozen clock.
        Cursor.visible = true;
        BVEyeTracer.IsShowRing = true;
        Time.timeScale = 1;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        SceneManager.BackToMain();
    }

    private void SetTipState()
    {
        // When tips are on, the tip audio plays and the closed-sound icon is hidden. When tips are
        // "stop", the audio stops and the icon is shown.
        if (isOpenTip == "open")
        {
            TipsController.TipsAudio();

            stopSoundImage.SetActive(false);
        }
        else if (isOpenTip == "stop")
        {
            TipsController.StopPlay();
            stopSoundImage.SetActive(true);
        }
    }


    public static UIFrameEventAction Load(Transform parent)
    {
        // Instantiates the UIFrame prefab from the bundle under parent and returns its component,
        // so the prefab must carry UIFrameEventAction.
        var uiFrame = Instantiate(BundleUnit.LoadBundle<GameObject>("Assets/Res/Prefabs/Components/UIFrame.prefab"), parent);
        uiFrame.name = "UIFrame";
        // As the first sibling it is drawn before its siblings under the same Canvas, so later
        // siblings draw over it.
        uiFrame.transform.SetAsFirstSibling();
        uiFrame.SetActive(true);
        return uiFrame.GetComponent<UIFrameEventAction>();
    }
    public Sprite[] SpritesTopLeft;

    /// <summary>
    /// Toggles joystick mode. Turning it on binds the direction callbacks and builds the ring.
    /// Turning it off unhighlights the current node, clears the watcher, and hands control back to
    /// the game.
    /// </summary>
    private void ActiveJoyStick() {
        if (IsActiveJoyStick)
        {
            IsActiveJoyStick = false;
            if(currNode != null)     currNode.OnLost.Invoke();
            // RemovAllAction clears every watcher callback, so On7Down is registered again right
            // after; otherwise joystick mode could not be turned back on.
            JoystickWatcher.RemovAllAction();
            JoystickWatcher.On7Down = ActiveJoyStick;
            // Lets the game restore its own joystick bindings after the HUD gives up control.
            if(BackGameJoyStick != null)
            {
                BackGameJoyStick();
            }
        }
        else
        {
            IsActiveJoyStick = true;
            JoystickWatcher.OnLeft = OnJoyStickLeft;
            JoystickWatcher.OnRight = OnJoyStickRight;
            JoystickWatcher.OnUp = OnJoyStickUp;
            JoystickWatcher.OnDown = OnJoyStickDown;
            LinekJoyStickMap();
        }
    }

    private void LinekJoyStickMap()
    {
        // The ring is rebuilt each time joystick mode is turned on, from the flags as they stand
        // at that moment, in fixed slot order.
        List<JoystickMapAction> joystickMaps = new List<JoystickMapAction>();
        // Rank is left out when softWareType 2 has hidden that button.
        if (EnableCloseBtn)
        {
            joystickMaps.Add(joystickMapActions[0]);
        }
        if (EnableTipsPanel)
        {
            joystickMaps.Add(joystickMapActions[1]);
        }
        // Rank is included only when its flag is set and the software is not Offline, the same
        // rule Start uses to show its button.
        if (EnableRankPanel && Loading.softWareType != SoftWareType.Offline)
        {
            joystickMaps.Add(joystickMapActions[2]);
        }
        if (EnableStopTips)
        {
            joystickMaps.Add(joystickMapActions[3]);
        }

        if (joystickMaps.Count != 0)
        {
            // With one button there are no links, so every move is ignored. With two buttons, left
            // and right both jump to the other one.
            if (joystickMaps.Count == 1)
            {
                joystickMaps[0].up = null;
                joystickMaps[0].down = null;
                joystickMaps[0].left = null;
                joystickMaps[0].right = null;
                currNode = joystickMaps[0];
            }
            else if (joystickMaps.Count == 2)
            {
                joystickMaps[0].up = null;
                joystickMaps[0].down = null;
                joystickMaps[0].left = joystickMaps[1];
                joystickMaps[0].right = joystickMaps[1];

                joystickMaps[1].up = null;
                joystickMaps[1].down = null;
                joystickMaps[1].left = joystickMaps[0];
                joystickMaps[1].right = joystickMaps[0];
                currNode = joystickMaps[0];
            }
            else if (joystickMaps.Count > 2)
            {
                // With three or more buttons, left steps forward in the list and right steps back,
                // wrapping at both ends. For example, with buttons A, B and C, A's left is B, B's
                // left is C and C's left is A, while A's right is C.
                for (int i = 0; i < joystickMaps.Count; i++)
                {
                    if (i == 0)
                    {
                        joystickMaps[0].left = joystickMaps[i + 1];
                        joystickMaps[0].right = joystickMaps[joystickMaps.Count - 1];
                    }
                    else if (i == joystickMaps.Count - 1)
                    {
                        joystickMaps[i].left = joystickMaps[0];
                        joystickMaps[i].right = joystickMaps[i - 1];
                    }
                    else
                    {
                        joystickMaps[i].left = joystickMaps[i + 1];
                        joystickMaps[i].right = joystickMaps[i - 1];
                    }
                    joystickMaps[0].up = null;
                    joystickMaps[0].down = null;
                }
                currNode = joystickMaps[0];
            }

        }


        // The first node in the ring is highlighted and A is bound to it. When the list is empty,
        // currNode keeps whatever node it last held.
        if (currNode != null) { currNode.OnSelect.Invoke(); JoystickWatcher.OnADown = currNode.OnADown; }
    }

    /// <summary>
    /// Each move calls OnLost on the old node before OnSelect on the new one, then rebinds A so
    /// that it triggers the newly selected button. This relies on currNode having been set by
    /// LinekJoyStickMap.
    /// </summary>
    private void OnJoyStickLeft()
    {
        if (currNode.left != null)
        {
            prevNode = currNode;
            currNode = currNode.left;
            prevNode.OnLost.Invoke();
            currNode.OnSelect.Invoke();
            JoystickWatcher.OnADown = currNode.OnADown;
        }
    }

    private void OnJoyStickRight()
    {
        if (currNode.right != null)
        {
            prevNode = currNode;
            currNode = currNode.right;
            prevNode.OnLost.Invoke();
            currNode.OnSelect.Invoke();
            JoystickWatcher.OnADown = currNode.OnADown;
        }
    }

    private void OnJoyStickUp()
    {
        if (currNode.up != null)
        {
            prevNode = currNode;
            currNode = currNode.up;
            prevNode.OnLost.Invoke();
            currNode.OnSelect.Invoke();
            JoystickWatcher.OnADown = currNode.OnADown;
        }
    }

    private void OnJoyStickDown()
    {
        if (currNode.down != null)
        {
            prevNode = currNode;
            currNode = currNode.down;
            prevNode.OnLost.Invoke();
            currNode.OnSelect.Invoke();
            JoystickWatcher.OnADown = currNode.OnADown;
        }
    }


}
