/*
 * Runs a fixed series of check scenes one after another, with all progress kept in static fields.
 * InitAllCheck marks the series as active and sets the index to 0. LoadScene clears TreatManager's
 * last check results and loads the scene name at the current index. SceneFinish then ends the
 * series at index 5 and returns to the main screen, or uploads the finished scene's record, stops
 * the tips, moves the index on and loads the next scene.
 */
using UnityEngine;
using FenviRenV2.Engine;

public class AllCheck : MonoBehaviour
{
    public static AllCheck _ins;
    //序列检测列表，如果此值为 null 不视为序列检测
    public static string[] checkSceneArray = { "visualchack", "CSFcheck", "simultaneousvisioncheck", "eyepositioncheck", "fusioncheck", "stereopsischeck" };
    //是否处于序列检测中
    public static bool enableAllCheck = false;
    //当前序列检测中的所在列表中的索引号
    public static int currentCheckIndex = 0;
    public void Awake()
    {
        // Only the first instance is kept, and later ones do not replace it.
        if (_ins == null)
            _ins = this;
    }
    /// <summary>
    /// 开始新的序列检测
    /// </summary>
    public static void InitAllCheck()
    {
        enableAllCheck = true;
        // Calling LoadScene after this starts the series again from the first scene name.
        currentCheckIndex = 0;
    }
    /// <summary>
    /// 根据序列检测场景组实例化场景
    /// </summary>
    public void LoadScene()
    {
        // The results are cleared before each scene so that one check's results do not carry into
        // the next.
        FenviRenV2.Engine.TreatManager.lastCheckResult = "";
        FenviRenV2.Engine.TreatManager.lastCheckDetails = "";
        FenviRenV2.Engine.TreatManager.lastGaborCheckResult = "";

        SceneManager.LoadScene(checkSceneArray[currentCheckIndex]);
    }
    /// <summary>
    /// 结束单项检测，进行算法计算
    /// </summary>
    public void SceneFinish()
    {
        // Index 5 is the sixth and last entry of checkSceneArray, so finishing that scene ends the
        // series.
        if (currentCheckIndex == 5)
        {
            MessageBox.ShowMessageBox("全部检测已完成", null, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);

            enableAllCheck = false;
            FenviRenV2.Engine.TreatManager.BackToMain();
        }
        else
        {
            StartCoroutine(BLL.UpCheckRecordAdmin(SceneManager.currentSceneInfo));           
            TipsController.StopPlay();
            currentCheckIndex++;
            LoadScene();
        }
    }
}
