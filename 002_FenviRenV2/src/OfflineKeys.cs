/*
 * When softWareType is 2, Start asks the server to validate the device. An offline reply shows a
 * quit dialog, a reply code other than "10000" shows the serial panel, and success hides the panel
 * and sets IsActiveEquip. IsOKMac separately compares mymac with a fixed key list.
 */
using System;
using UnityEngine;
using BestHTTP.JSON;
using System.Net.NetworkInformation;
using System.Collections;
using System.Collections.Generic;


public class OfflineKeys : MonoBehaviour
{

	public static bool IsActiveEquip = false;

	public GameObject SNPanel;

	public static List<string> keys = new List<string>() { "02:0a:e1:93:51:34" ,
		"2c:c3:e6:8e:bc:7c" ,
		"6A:F2:2C:D9:3C:46" ,
		"70:3A:51:15:F2:80" ,
		"70:3A:51:15:F2:81" ,
		"F6:01:F0:E6:09:CA"};


	public static string[] mymac;

	void Start()
	{
		if(Loading.softWareType == 2)
		{
			StartCoroutine(IsActive());
		}
	}


	public IEnumerator IsActive()
    {
		yield return BLL.validateDevice();

		if (BLL.Data == "断网状态")
		{
			IsActiveEquip = false;
			MessageBox.ShowMessageBox("无法连接服务器", this.QuitAppClick, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
			yield break;
		}

		// The reply is decoded as a Hashtable, and its "code" entry is compared as text.
		var returnObj = JSON.jsonDecode(BLL.Data);

		var codeStr = (returnObj as Hashtable)["code"].ToString();

		if (codeStr != "10000")
		{
			IsActiveEquip = false;
			SNPanel.SetActive(true);
			yield break;
		}


		IsActiveEquip = true;
		SNPanel.SetActive(false);
	}

	public void QuitAppClick()
	{
		Application.Quit();
	}

	public static bool IsOKMac()
    {

		// mymac must be filled before this call. The match ignores letter case and returns on the
		// first hit.
		foreach (var item in mymac)
		{
			foreach (var item2 in keys)
			{
				if (item.ToLower() == item2.ToLower())
				{
					Debug.Log("找到匹配的mac###" + item.ToLower());
					return true;
				}
			}
		}

		return false;
	}
}
