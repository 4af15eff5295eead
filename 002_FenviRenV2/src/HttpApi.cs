/*
 * Wraps the server endpoints as static calls. Each method builds a Hashtable of parameters, names
 * an endpoint and hands both to the inherited HttpPost, HttpGet or http_get, then returns the
 * reply as a Hashtable, string or bool. GET replies arrive as strings and become tables through
 * either the ToHashtble extension or JSON.jsonDecode with an as-cast. Several calls read shared
 * static state instead of taking parameters: Data.AccountInfo.id, TreatManager.gameRecordId,
 * ApplicationManager.model, SceneManager.sceneInfos and Edata settings. These must be filled
 * before such a call.
 */
using System.Collections.Generic;
using UnityEngine;
using FenviRenV2.Engine;
using FenviRenV2.Tool.Extensions;
using Data = FenviRenV2.Data;

public class HttpApi:HttpRequest
{
    /// <summary>
    /// uploadPicture invokes this directly, so it must be assigned before any upload that returns
    /// code 10000, or that call throws NullReferenceException.
    /// </summary>
    public static System.Action<string> UpdateImageAct;

    public static System.Collections.Hashtable getGameRecordChart_cache;

    #region  【系统接口】

    #region【心跳】

    public static System.Collections.Hashtable checkHeartBeat(
        System.Collections.Hashtable hashtable = null,
        System.Action callbackconfirm = null,
        System.Action callbackcanscel = null)
    {
        // A caller-supplied table is sent as is; only when none is given does the method build one
        // holding the signed-in user's id.
        if (hashtable == null)
        {
            hashtable = new System.Collections.Hashtable();
            hashtable.Add("userid", Data.AccountInfo.id);
        }

        return HttpRequest.HttpPost(hashtable, "checkHeartBeat", "POST");
    }

    #endregion

    #region【客户端记录】

    public static System.Collections.Hashtable clientLog(System.Collections.Hashtable hashtable)
    {
        return HttpPost(hashtable, "clientLog");
    }



    /// <summary>
    /// 获取登录记录
    /// </summary>
    /// <param name="userid"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public static System.Collections.Hashtable GetLoginLog(int userid, int index = 1)
    {
        // Reads login records from the same clientLog endpoint that clientLog posts to; the page
        // number is sent as a string and the page size is fixed at 12.
        return HttpGet(new System.Collections.Hashtable
        {
            {"userId",userid},
            {"page",index.ToString()},
            {"pageSize",12},
        }, "clientLog").ToHashtble();
    }
    #endregion

    #region 病程

    #region  病程详情
    /// <summary>
    /// 病程详情
    /// </summary>
    /// <param name="userid"></param>
    /// <returns></returns>
    public static System.Collections.Hashtable CaseInfo(int userid)
    {
        return HttpGet(new System.Collections.Hashtable()
        {
            { "userId",userid},
        }, "caseInfo").ToHashtble();
    }
    #endregion

    #region 病程记录列表
    /// <summary>
    /// 病程记录列表
    /// </summary>
    /// <returns></returns>
    public static System.Collections.Hashtable CaseRecord(int page = 1, int pageNumber = 20)
    {
        // Default paging asks for page 1 with 20 records; the parameter named pageNumber is sent
        // as pageSize.
        return HttpGet(new System.Collections.Hashtable()
        {
            { "page", page},
            { "pageSize", pageNumber}
        }, "caseRecord", "GET", "获取病程列表：").ToHashtble();
    }
    #endregion

    #endregion

    #endregion

    #region 【用户】

    /// <summary>
    /// This overload posts a new record to checkRecord2023, while the int overload below reads the
    /// latest record with a GET.
    /// </summary>
    public static System.Collections.Hashtable CheckRecord(System.Collections.Hashtable hashtable)
    {
        return HttpPost(hashtable, "checkRecord2023");
    }

    /// <summary>
    /// Hashes the UTF-8 bytes and appends each of the 16 digest bytes as two lowercase hex digits,
    /// so the result is always 32 characters; a byte of 10 becomes "0a", not "a". A null password
    /// makes GetBytes throw.
    /// </summary>
    public static string MD5Encrypt32(string password)
    {
        string pwd = "";
        byte[] hash = System.Security.Cryptography.MD5.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(password));
        for (int i = 0; i < hash.Length; i++)
        {
            pwd = pwd + hash[i].ToString("x2");
        }
        return pwd;
    }



    public static System.Collections.Hashtable Login(System.Collections.Hashtable hashtable)
    {
        // Overwrites the plain password inside the caller's table, so the table holds the hash
        // afterwards and passing the same table to Login again would hash the hash.
        hashtable["password"] = MD5Encrypt32(hashtable["password"] as string);
        return HttpPost(hashtable, "login");
    }


    /// <summary>
    /// 更新login接口
    /// </summary>
    /// <param name="hashtable"></param>
    /// <returns></returns>
    public static System.Collections.Hashtable changePassword(System.Collections.Hashtable hashtable)
    {
        return HttpPost(hashtable, "changePassword", "PUT");

    }

	public static System.Collections.Hashtable dataStatistics(int userid, string CheckName)
	{
		return HttpGet(new System.Collections.Hashtable
			{
				{ "userId", userid },

			}, "dataStatistics").ToHashtble();
	}
	/// <summary>
	/// 检查记录
	/// </summary>
	/// <returns>The record new.</returns>
	/// <param name="userid">Userid.</param>
	/// <param name="CheckName">Check name.</param>
	public static System.Collections.Hashtable CheckRecordNew(int userid, string CheckName)
	{
		// Filters the record list by check name as well as by user.
		return HttpGet(new System.Collections.Hashtable
			{
				{ "userId", userid },
				{ "checkName", CheckName}
			}, "checkRecordByUser").ToHashtble();
	}





	/// <summary>
	/// 获取检查记录
	/// </summary>
	/// <param name="userid">用户编号</param>
	/// <returns></returns>
	public static System.Collections.Hashtable CheckRecord(int userid)
    {
        return HttpGet(new System.Collections.Hashtable
        {
            { "userId",userid},
        }, "getLastCheckRecord").ToHashtble();
    }

    public static System.Collections.Hashtable CheckAllLog(int userid, int index = 1)
    {
        // Same paging shape as GetLoginLog: the page goes as a string and the page size is fixed
        // at 12.
        return HttpGet(new System.Collections.Hashtable
        {
            {"userId",userid},
            { "page",index.ToString()},
            {"pageSize",12},
        }, "checkRecord").ToHashtble();
    }


    public static System.Collections.Hashtable gameRecordLog(int userid, int index = 1)
    {
        var retmsg = HttpGet(new System.Collections.Hashtable
        {
            {"userId",userid},
            { "page",index.ToString()},
            {"pageSize",12},
        }, "gameRecord");
        // Logs the raw reply string before it is converted to a table.
        Debug.Log("<color=yellow>获取训练记录: id=" + userid + "    " + retmsg + "</color>");
        return retmsg.ToHashtble();
    }

    public static System.Collections.Hashtable WgameRecordLog(System.Collections.Hashtable hashtable)
    {
        // Hashtable.Add throws ArgumentException if the table already has an "id" key, so callers
        // pass a table without one; the id comes from TreatManager.gameRecordId.
        hashtable.Add("id", TreatManager.gameRecordId);
        return HttpPost(hashtable, "gameRecord2023");
    }

    public static System.Collections.Hashtable Register(System.Collections.Hashtable hashtable, string code)
    {
        // The validation code travels as a query string on the endpoint name, not in the posted
        // body.
        return HttpPost(hashtable, "user?validCode=" + code);
    }
    #region 【用户详情】

    public static System.Collections.Hashtable userInfo(int userid)
    {
        return HttpGet(new System.Collections.Hashtable
        {
            {"userId",userid},
        }, "userInfo", "GET", "获取用户信息").ToHashtble();
    }
    #endregion
    #endregion

    #region Order


    public static string AlPayOrder(int priceId, int days)
    {
        // Returns only the outTradeNo field of the order reply; if the reply has no such key, the
        // indexer yields null and ToString throws NullReferenceException.
        return HttpGet(new System.Collections.Hashtable
        {
            {"userId",Data.AccountInfo.id},
            {"priceId",priceId},
            {"days",days}
        }, "order").ToHashtble()["outTradeNo"].ToString();
    }



    public static System.Collections.Hashtable PayLog(int page)
    {
        // Unlike the other paged calls, no pageSize is sent.
        return HttpGet(new System.Collections.Hashtable()
        {
            {"userId",Data.AccountInfo.id},
            {"page",page},

        }, "rechargeRecord").ToHashtble();
    }
    #endregion

    #region 找回密码

    /// <summary>
    /// 找回密码
    /// </summary>
    /// <param name="hashtable"></param>
    /// <returns></returns>
    public static System.Collections.Hashtable FindPassword(System.Collections.Hashtable hashtable)
    {
        return HttpPost(hashtable, "findPass");
    }
    #endregion

    #region 检测用户是否注册

    public static bool checkPhoneIsExit(string phone)
    {
        var retmsg = HttpGet(new System.Collections.Hashtable
        {
            {"mobile",phone},
        }, "checkPhoneIsExit", "GET", "获取手机号码是否注册").ToHashtble()["code"].ToString();
        // Maps the reply code to a bool: "10000" gives false, "10001" and "10003" give true, and
        // any other code also falls through to true, so only 10000 reads as not registered.
        switch (retmsg)
        {
            case "10000":
                return false;

            case "10001":
                return true;

            case "10003":
                return true;
        }
        return true;
    }
    #endregion

    #region 更新医嘱

    public static System.Collections.Hashtable UpdateTreatPlan(System.Collections.Hashtable hashtable)
    {
        return HttpPost(hashtable, "updateTreatInfo", "PUT");
    }
    #endregion

    #region 冻结账号

    public static System.Collections.Hashtable freezeUser()
    {
        // Acts on the signed-in user from Data.AccountInfo and takes no argument.
        return HttpPost(new System.Collections.Hashtable
        {
            {"userId",Data.AccountInfo.id},

        }, "freezeUser", "POST");
    }
    #endregion

    #region 升级版本

    public static System.Collections.Hashtable GetclientVersion()
    {

        // Sends count 10 with the current ApplicationManager.model; GetVersionInfoLog below sends
        // page 1 and count 1 for the same model.
        return HttpGet(new System.Collections.Hashtable()
        {
            {"count",10},
            {"model",ApplicationManager.model}
        }, "versionInfoLog", "GET", "获取版本信息").ToHashtble();
    }

    public static System.Collections.Hashtable UpdateVersion(System.Collections.Hashtable hashtable)
    {
        return HttpPost(hashtable, "clientVersion", "PUT");
    }

    #endregion

    #region 上传图片

    public static string uploadPicture(string FilePath)
    {

        // The single file path is wrapped in a list; the raw reply string is returned whether or
        // not the upload succeeded.
        var retmsg = HttpPostUpFile(new List<string> { FilePath }, "uploadPicture", null);
        var reply = retmsg.ToHashtble();
        // Only reply code "10000" counts as success and passes the returned imgPath to
        // UpdateImageAct.
        if (reply["code"].ToString() == "10000")
        {
            UpdateImageAct(reply["imgPath"].ToString());
            Debug.Log("上传图片成功:" + retmsg);
        }
        return retmsg;
    }
    #endregion

    #region 设备信息上传

    public static System.Collections.Hashtable DeviceInfo(string device, int screenWidth, int screenHeight)
    {
        var hashtable = new System.Collections.Hashtable
        {
            {"device",device},
            {"screenWidth",screenWidth},
            {"screenHeight",screenHeight}
        };

        return HttpPost(hashtable, "deviceInfo", "PUT");

    }
    #endregion

    #region 获取通知公告

    public static System.Collections.Hashtable Getnews(int page = 1, int pageSize = 10)
    {
        Debug.Log(pageSize);
        return HttpGet(new System.Collections.Hashtable
        {
            {"page",page},
            {"pageSize",pageSize}
        }, "news", "GET", "获取公告信息").ToHashtble();
    }

    public static System.Collections.Hashtable ApplicationNotice(int page = 1, int pageSize = 10)
    {
        return HttpGet(new System.Collections.Hashtable
        {
            {"page",page},
            {"pageSize",pageSize}
        }, "applicationNotice", "GET", "获取公告信息").ToHashtble();
    }
    #endregion

    #region 检查是否需要重新检测
    public static System.Collections.Hashtable CheckIsNeedReCheck(string typeString)
    {
        // Sends the device name and screen size from GetSystemInfo with the check type; the
        // as-cast yields null when the decoded reply is not a JSON object.
        return JSON.jsonDecode(HttpGet(new System.Collections.Hashtable
        {
            { "type", (typeString) },
            { "device", GetSystemInfo.DeviceName },
            { "screenWidth", GetSystemInfo.DeviceWidth },
            { "screenHeight", GetSystemInfo.DeviceHeight },
            
        }, "checkIsNeedReCheck")) as System.Collections.Hashtable;
    }
    #endregion

    #region 获取医嘱间距曲线
    /// <summary>
    /// 获取医嘱间距曲线
    /// </summary>
    /// <returns>The eye chart.</returns>
    public static System.Collections.Hashtable GetEyeChart()
    {
        return JSON.jsonDecode(HttpGet(new System.Collections.Hashtable
        {
            { "userId", Data.AccountInfo.id }

        }, "getEyeChart")) as System.Collections.Hashtable;
    }
    #endregion

    #region 获取验证码
    /// <summary>
    /// 获取验证码
    /// </summary>
    /// <returns>The valid code.</returns>
    /// <param name="phone">Phone.</param>
    /// <param name="num">Number.</param>
    public static System.Collections.Hashtable mobileValidCode(string phone, int num, string account)
    {
        // Phone and count go into the URL path, so phone "123" and num 2 give
        // "code/mobileValidCode/123/2"; account.Trim() throws on a null account.
        var requestUrl = "code/mobileValidCode/" + phone + "/" + num.ToString();
        return (JSON.jsonDecode(HttpGet(new System.Collections.Hashtable
        {
            {"account",account.Trim()}

        }, requestUrl))) as System.Collections.Hashtable;
    }
    #endregion

    #region 根据游戏得到排行榜
    /// <summary>
    /// 根据游戏得到排行榜
    /// </summary>
    /// <returns>The rank listby gamename.</returns>
    public static System.Collections.Hashtable GetRankListByGamename(string gameName, int Count = 10)
    {
        return (JSON.jsonDecode(HttpGet(new System.Collections.Hashtable
        {
            { "gameName", (gameName) },
            { "count", Count }

        }, "findGameScoreRankByGameName"))) as System.Collections.Hashtable;

    }

    public static System.Collections.Hashtable GetVersionInfoLog()
    {
        return (JSON.jsonDecode(HttpGet(new System.Collections.Hashtable
        {
            { "page",1},
            { "count",1 },
            { "model",ApplicationManager.model}
        }, "versionInfoLog"))) as System.Collections.Hashtable;
    }

    public static System.Collections.Hashtable reduceDays2023(string sceneName)
    {
        // Looks up the scene's treatmentType and sceneType and sends the stored 3DMode setting,
        // which defaults to "0" when none is saved; parameter keys and the endpoint come from
        // EParamKey and EHttpApiDic.
        var sceneInfo = SceneManager.sceneInfos[sceneName];
        return HttpPost(new System.Collections.Hashtable
        {
            { EParamKey.sceneName, (sceneName) },
            { EParamKey.type, sceneInfo.treatmentType },
            { EParamKey.checkMode, Edata.GetData("3DMode", "0") },
            { EParamKey.sceneType, sceneInfo.sceneType }
        }, EHttpApiDic.httpapi.reduceDays2023);
    }

    public static System.Collections.Hashtable GameConfig()
    {
        // Sends an empty parameter table.
        return (HttpGet(new System.Collections.Hashtable
        {

        }, "gameConfig", "GET", "获取游戏参数").ToHashtble());
    }

    public static string baseConfig_cache;

    /// <summary>
    /// Fetches once and keeps the reply in baseConfig_cache; a null or empty reply leaves the cache
    /// empty, so the next call requests again. ApiDefaultJson.baseConfig is passed as http_get's
    /// second argument.
    /// </summary>
    public static string baseConfig()
    {
        if (string.IsNullOrEmpty(baseConfig_cache))
        {
            baseConfig_cache = http_get(create_url("baseConfig"), ApiDefaultJson.baseConfig);
        }
        return baseConfig_cache;
    }

    public static string lpBaseConfig()
    {
        // Same request under lp/baseConfig but not cached, so each call runs http_get again.
        return http_get(create_url("lp/baseConfig"), ApiDefaultJson.baseConfig);
    }

    public static System.Collections.Hashtable bindingDevice(string cardNo, string snNo, string device)
    {
        return HttpPost(new System.Collections.Hashtable
        {
        { "cardNo", cardNo },
        { "snNo",  snNo },
        {"device", device },
        }, "bindingDevice", "POST");
    }

    public static System.Collections.Hashtable config()
    {
        // Passes null where baseConfig passes ApiDefaultJson.baseConfig; the as-cast gives null if
        // the reply is not a JSON object.
        return JSON.jsonDecode(http_get(create_url("config"), null)) as System.Collections.Hashtable;
    }

    #endregion
}
