using System;
using FenviRenV2.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Login : MonoBehaviour
{

    public GameObject ButtonClose = null;
    public GameObject SNPanel = null;
    public int openLogPanel_ct;
    public static string udid;

    void Start()
    {
#if UNITY_STANDALONE || UNITY_ANDROID
        ButtonClose.SetActive(true);
#endif
    }
    public void Update()
    {
       
    }

    public static string GetUdid()
    {
        try
        {
            udid = SystemInfo.deviceUniqueIdentifier;

            if (string.IsNullOrEmpty(udid))
            {
                return "0";
            }

            return udid;
        }
        catch (System.Exception)
        {

            return "0";
        }
    }
    public void LogEnableButtonClick()
    {
    }

    public void LogDisableButtonClick()
    {
    }


    

#region //SN码显示
    public void OnBtnLogoClick()
    {
        string sn = Login.GetUdid();
        if (Loading.IsActiveEquip)
        {
            StartCoroutine(MainScene._Instance.ShowActiveInfo());
            return;
        }
        this.SNPanel.transform.Find("SNWindow/机器码SN").transform.GetComponent<Text>().text = sn;
        this.SNPanel.SetActive(true);
    }
    #endregion
}
