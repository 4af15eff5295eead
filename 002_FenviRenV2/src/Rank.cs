/*
 * When enabled, switches the Canvas on this GameObject. The listed minigame scenes get a screen
 * overlay, and all other scenes render through the main camera.
 */
using UnityEngine;
using FenviRenV2.Engine;

public class Rank : MonoBehaviour
{
    void Start()
    {
    }

    void OnEnable()
    {
        var canvas = this.GetComponent<Canvas>();

       

        // SceneManager here is the FenviRenV2.Engine one, which gives the current scene's name.
        var sceneName = SceneManager.currentSceneInfo.sceneName;

        if (sceneName == "lts_bianshishibiao" || 
            sceneName == "lts_qingwaguohe" || 
            sceneName == "lts_zhaoyuanjin" || 
            sceneName == "lts_lianliankan" || 
            sceneName == "rhs_tetris" || 
            sceneName == "rhs_weixiaogou" || 
            sceneName == "rhs_dongtaishicharonghe" || 
            sceneName == "maze" || 
            sceneName == "sjjx_caibilainshuzi" || 
            sceneName == "sjjx_dazhuankuai" || 
            sceneName == "countingtheanimals" || 
            sceneName == "pickingeggs" ||
            sceneName == "sjcj_huangjinkuanggong" ||
            sceneName == "sjcj_pinyincaidan" ||
            sceneName == "sjcj_zhishengjifeiya" ||
            sceneName == "sjjx_shuzitaoquan" ||
            sceneName == "tss_kuangtaodongwu")
        {
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        }
        else
        {
            // Render mode is not changed here, so distance 3 and order 8 apply within whatever
            // camera mode the canvas already has.
            canvas.worldCamera = Camera.main;
            canvas.planeDistance = 3;
            canvas.sortingOrder = 8;
        }


    }

    void Update()
    {
    }
}
