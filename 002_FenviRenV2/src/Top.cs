using FenviRenV2.Data;
using FenviRenV2.Engine;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Top : MonoBehaviour
{
    public MainScene mainScene;
    public Text textUserName;
    public GameObject btnNotice;
    public GameObject btnHelp;
    public GameObject btnWeb;
    public GameObject btnSetting;
    public GameObject btnClose;
    public GameObject btnLogout;
    public GameObject face;
    public GameObject logoJalroTro;
    public GameObject logoJalnoTia;
    public GameObject time;
    public GameObject publicnotice; 
    public GameObject help;
    public GameObject helpLP;
    public GameObject setting;
    public GameObject personal;
    public GameObject snPanel;
    public Sprite quiteSP1;
    public Sprite quiteSP2;

    void Awake()
    {


    }

    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnEnable()
    {
        SetState();
    }
    // Update is called once per frame
    void Update()
    {
        if (time.activeInHierarchy)
        {
            time.GetComponent<Text>().text = System.DateTime.Now.ToString("HH:mm:ss");
        }
    }

    public void SetState()
    {
        switch (MainScene.topState)
        {
            case 0:
                State0();
                break;
            case 1:
                State1();
                break;
            case 2:
                State2();
                break;
            case 3:
                State3();
                break;
            case 4:
                State4();

                break;
        }
    }


    //隐藏
    public void State0()
    {
        this.gameObject.SetActive(false);
    }
    //登录
    public void State1()
    {
        this.gameObject.SetActive(true);
        btnNotice.SetActive(true);
        btnHelp.SetActive(true);
        btnWeb.SetActive(true);
        btnSetting.SetActive(true);
        btnLogout.SetActive(true);
        face.SetActive(true);
        logoJalroTro.SetActive(false);
        logoJalnoTia.SetActive(false);
        time.transform.parent.gameObject.SetActive(true);
        textUserName.text = AccountInfo.Name;
        SetBtnCloseState();
    }
    //进入桌面
    public void State2()
    {
        this.gameObject.SetActive(true);
        btnNotice.SetActive(false);
        btnHelp.SetActive(true);
        btnWeb.SetActive(false);
        btnSetting.SetActive(true);
        btnLogout.SetActive(false);
        face.SetActive(false);
        logoJalroTro.SetActive(true);
        logoJalnoTia.SetActive(false);
        time.transform.parent.gameObject.SetActive(true);
        SetBtnCloseState();
    }

    //进入训练
    public void State3()
    {
        this.gameObject.SetActive(true);
        btnNotice.SetActive(false);
        btnHelp.SetActive(false);
        btnWeb.SetActive(false);
        btnSetting.SetActive(true);
        btnLogout.SetActive(false);
        face.SetActive(false);
        logoJalroTro.SetActive(false);
        logoJalnoTia.SetActive(false);
        time.transform.parent.gameObject.SetActive(false);
        SetBtnCloseState();
    }

    public void State4()
    {
        btnNotice.SetActive(false);
        btnHelp.SetActive(true);
        btnWeb.SetActive(true);
        btnSetting.SetActive(true);
        btnLogout.SetActive(false);
        face.SetActive(false);
        logoJalroTro.SetActive(false);
        logoJalnoTia.SetActive(true);
        time.transform.parent.gameObject.SetActive(false);
        SetBtnCloseState();
    }

    public void SetBtnCloseState()
    {
#if UNITY_STANDALONE || UNITY_ANDROID
        btnClose.SetActive(true);
#else
        btnClose.SetActive(true);
#endif
        if (Loading.softWareType == SoftWareType.Advanced)
        {
            btnClose.GetComponent<Image>().sprite = quiteSP1;
            return;
        }
#if UNITY_STANDALONE || UNITY_ANDROID
        if (MainScene.toState == 2)
        {
            if (Loading.softWareType == 5)
            {
                btnClose.SetActive(false);
            }
            else
            {
                btnClose.SetActive(true);
            }
            //退出软件
            btnClose.GetComponent<Image>().sprite = quiteSP1;
        }
        else if (MainScene.toState == 3)
        {
            //返回
            btnClose.GetComponent<Image>().sprite = quiteSP2;
        }
#endif
    }
    #region //公告
    public void btnNoticClick()
    {
        if (Loading.softWareType == SoftWareType.Offline)
        {
            return;
        }
        publicnotice.SetActive(true);
        JoystickWatcher.OnBDownQueue.Enqueue(OnBtnCloseNotice);
    }
    #endregion

    #region //网页
    public void btnWebClick()
    {
        if (Loading.softWareType == SoftWareType.Offline)
        {
            if (Loading.logoType == 1)
            {
            }
            else if (Loading.logoType == 2)
            {
                Application.OpenURL("https://www.vision-training.example");
            }
        }
        else
        {
            Application.OpenURL("https://www.vision-training.example");
        }

    }
    #endregion

    #region //设置
    public void btnSetttingClick()
    {
        setting.SetActive(true);
        JoystickWatcher.OnBDownQueue.Enqueue(OnBtnCloseSetting);
    }
    #endregion

    #region //关闭
    public void btnQuitClick()
    {

        if (Loading.softWareType == SoftWareType.Advanced)
        {
            MessageBox.ShowMessageBox(TipsController.Text("确认：确定关闭软件？"), () => { Application.Quit(); }, null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
            return;
        }
        //退出软件
        if (MainScene.toState == 2)
        {
            MessageBox.ShowMessageBox(TipsController.Text("确认：确定关闭软件？"), () => { Application.Quit(); }, null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);


        }
        //返回
        else if (MainScene.toState == 3)
        {
            MainScene.fromState = 3;
            MainScene.toState = 2;
            mainScene.SetState();
        }
    }
    #endregion

    #region //个人报告
    public void btnPersonalClick()
    {
        personal.SetActive(true);
    }
    #endregion

    #region //帮助
    public void btnHelpClick()
    {
        if (Loading.softWareType == SoftWareType.Offline)
        {
            if (Loading.logoType == 1)
            {
                helpLP.SetActive(true);
                return;
            }
            else if (Loading.logoType == 2)
            {
                help.SetActive(true);
                return;
            }
        }
        else
        {
            help.SetActive(true);
            JoystickWatcher.OnBDownQueue.Enqueue(Help_CloseClick);
        }
    }
    #endregion

    #region //SN序列号
    public void btnLogoClick()
    {
        if (Loading.softWareType == SoftWareType.Offline)
        {
            StartCoroutine(MainScene._Instance.ShowActiveInfo());
            return;
        }
        else
        {
            snPanel.SetActive(true);
        }

    }
    #endregion


    public void Help_TelephoneClick()
    {
        GUIUtility.systemCopyBuffer = "010-12345678";
        Toast.toast.Run("已经复制到剪切板", 1.5f);
    }

    public void Help_QQClick()
    {
        GUIUtility.systemCopyBuffer = "100000001";
        Toast.toast.Run("已经复制到剪切板", 1.5f);

    }

    public void Help_WeChatClick()
    {
        GUIUtility.systemCopyBuffer = "vision_helper";
        Toast.toast.Run("已经复制到剪切板", 1.5f);
    }

    public void Help_WebClick()
    {
        GUIUtility.systemCopyBuffer = "https://www.vision-training.example";
        Toast.toast.Run("已经复制到剪切板", 1.5f);

    }

    public void Help_CloseClick()
    {
        if (Loading.softWareType == SoftWareType.Offline)
        {
            if (Loading.logoType == 1)
            {
                helpLP.SetActive(false);
                return;
            }
            else if (Loading.logoType == 2)
            {
                help.SetActive(false);
                return;
            }
        }
        else
        {
            help.SetActive(false);
        }
    }



    public void OnBtnCloseNotice()
    {
        publicnotice.SetActive(false);
    }
    public void OnBtnCloseSetting()
    {
        setting.SetActive(false);
    }
}
