/*
 * Scene-level UI actions reached through the static _instance: returning to the main scene,
 * reloading the current scene, toggling the rank and help panels loaded through ComponentManager,
 * and reporting video decode failures. The rank panel is destroyed whenever it closes, while the
 * help panel is loaded once and only hidden afterwards.
 */
using FenviRenV2.Engine;
using RenderHeads.Media.AVProVideo;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GlobleEvent : MonoBehaviour
{
    public static  GlobleEvent    _instance;
    public         Transform      rankPanel;              //排行榜预制体
    public         Transform      helpPanel;              // 如何玩

    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// 切换场景是立刻销毁
    /// </summary>
    public void BackMainGame()
    {
        SceneManager.BackToMain();
        Cursor.visible = true;
        if (rankPanel != null)
        {
            // Destroying the panel and clearing the field mean the next OpenRankPanel loads a
            // fresh one.
            DestroyImmediate(rankPanel.gameObject);
            rankPanel = null;
        }

        if (helpPanel != null)
        {
            helpPanel.gameObject.SetActive(false);
        }
    }

    public void ReplayGame()
    {
        SceneManager.LoadScene(SceneManager.currentSceneInfo.sceneName);
    }

    public void OpenRankPanel()
    {
        if (rankPanel == null)
        {
            print("打开排行榜");
            rankPanel = FenviRenV2.Engine.ComponentManager.LoadComponent("rank", null).transform;
            rankPanel.gameObject.SetActive(true);
            // Pausing is skipped while gaze tracking is on. Time.deltaTime is 0 at timeScale 0,
            // which would freeze the dwell timers in BvInputModule and the ring interpolation.
            if (!BVEyeTracer.IsUseEyeTracering)
                Time.timeScale = 0;
        }
        else
        {
            // An open panel is closed by destroying it and restoring timeScale to 1. A hidden one
            // is shown again and pauses under the same rule.
            if (rankPanel.gameObject.activeSelf)
            {
                rankPanel.gameObject.SetActive(false);
                DestroyImmediate(rankPanel.gameObject);
                rankPanel = null;
                Time.timeScale = 1;
            }
            else
            {
                rankPanel.gameObject.SetActive(true);
                if (!BVEyeTracer.IsUseEyeTracering)
                    Time.timeScale = 0;
            }
            
            print("关闭排行榜");
        }
    }

    public void OpenHelpPanel()
    {
        if (helpPanel == null)
        {
            helpPanel = FenviRenV2.Engine.ComponentManager.LoadComponent("help", null).transform;
            helpPanel.gameObject.SetActive (true);
        }
        else
        {
            if (helpPanel.gameObject.activeSelf)
            {
                helpPanel.gameObject.SetActive(false);
            }
            else
            {
                helpPanel.gameObject.SetActive(true);
            }
        }
    }

    public void OnVideoEvent(MediaPlayer mp, MediaPlayerEvent.EventType et, ErrorCode er)
    {
        if (et == MediaPlayerEvent.EventType.Error)
        {
            Dictionary<string, System.Object> Parameters = new Dictionary<string, System.Object>();
            // Only decode failures get a message; other error codes and event types are ignored.
            // The debugger component receives the text under "msg" and the "notice" style.
            if (er == ErrorCode.DecodeFailed)
            {
                Parameters.Add("msg", "确认：抱歉，视频文件解码失败，请换一个试试");
                Parameters.Add("style", "notice");
                FenviRenV2.Engine.ComponentManager.LoadComponent("debugger", Parameters);
            }

        }
    }


   
    public void OnDestroy ()
    {
        Debug.Log("GlobleEvent OnDestroy");
    }
}
