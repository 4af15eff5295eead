/*
 * Shows the account's training log in pages of 12 rows. Start loads page 1, and the up and down
 * handlers destroy the current rows and load the neighbouring page. Paging is bounded by pagemax,
 * which each load recomputes from the reply's total. Each record becomes a clone of Item whose
 * children show the running number, a localized type, a localized game name and two time fields.
 */
using System.Collections;
using FenviRenV2.Data;
using UnityEngine;
using UnityEngine.UI;

public class TrainingRecordsPanel : MonoBehaviour
{
    public Button UpPage;
    public Button DownPage;
    public Text PageMax;

    public GameObject Content;
    public GameObject Item;

    private int pagemin = 1;
    private int pagemax = 1;
    private int pageSize = 12;

    void Awake()
    {
    }

    void Start()
    {
        SetDataPage(pagemin);
    }

    void Update()
    {
        
    }

    public void OnUpPageClick()
    {
        if (pagemin > 1)
        {
            foreach (Transform t in Content.transform)
            {
                Object.Destroy(t.gameObject);
            }
            pagemin--;
            SetDataPage(pagemin);
        }
    }
    public void OnDownPageClick()
    {
        if (pagemin < pagemax)
        {
            foreach (Transform t in Content.transform)
            {
                Object.Destroy(t.gameObject);
            }
            pagemin++;
            SetDataPage(pagemin);
        }
    }
    private void SetDataPage(int index)
    {
        // content.total counts records across all pages, and content.data lists this page; without
        // a data list nothing is drawn and the page label is not updated.
        Hashtable ht = HttpApi.gameRecordLog(AccountInfo.id, index);
        string code = HashTool.RandHash(ht, "code").ToString();
        string msg = HashTool.RandHash(ht, "msg").ToString();

        Hashtable content = HashTool.ObjAsHashtable(HashTool.RandHash(ht, "content"));
        int total = int.Parse(HashTool.RandHash(content, "total").ToString());
        ArrayList datas = HashTool.RandHash(content, "data") as ArrayList;

        if (total < 1)
        {
            Toast.toast.Run(TipsController.Text("无记录"), 1.5f);
        }

        if (datas != null)
        {
            // Total 25 gives Ceil(25 / 12.0) = 3. Total 0 gives 0, which is raised to 1 below, so
            // the label reads 1/1 and the down handler does nothing.
            pagemax = int.Parse(Mathf.Ceil((float)total / pageSize).ToString());
            if (pagemax<1)
            {
                pagemax = 1;
            }
            if (pagemin<1)
            {
                pagemin = 1;
            }
            PageMax.text = pagemin.ToString()+"/"+pagemax.ToString();
            for (int i = 0; i < datas.Count; i++)
            {
                //初始化item的位置
                Hashtable slot = HashTool.ObjAsHashtable(datas[i]);
                
                Transform row = GameObject.Instantiate(Item,Content.transform).transform;
                //编号
                row.GetChild(0).GetComponent<Text>().text = string.Format("{0:D2}", (index - 1) * pageSize + i + 1);
                //训练类型
                row.GetChild(1).GetComponent<Text>().text = GetTypeText(HashTool.RandHash(slot, "type").ToString());
                //训练内容
                Text contentText = row.GetChild(2).GetComponent<Text>();

                string gameName = HashTool.RandHash(slot, "gameName").ToString();
                string result = AdaptName(gameName);

                // AdaptName yields a localization key, which TipsController.Text turns into the
                // displayed name.
                contentText.text = TipsController.Text(result);
                //训练时间
                row.GetChild(4).GetComponent<Text>().text = HashTool.RandHash(slot, "loginTime").ToString();
                //训练用时
                row.GetChild(5).GetComponent<Text>().text = HashTool.RandHash(slot, "logoutTime").ToString();
                row.SetAsLastSibling();
                row.gameObject.SetActive(true);

            }
        }
    }

    /// <summary>
    /// Maps the record's type code to a localized category; unknown codes are shown as received.
    /// </summary>
    private string GetTypeText(string type)
    {
        if (type == "SimultaneousVision")
        {
            return TipsController.Text("同时视");
        }
        else if (type == "FusionVision")
        {
            return TipsController.Text("融合视");
        }
        else if (type == "Stereopsis")
        {
            return TipsController.Text("立体视");
        }
        else if (type == "VisualFineness")
        {
            return TipsController.Text("视觉精细");
        }
        else if (type == "VisualStimulation")
        {
            return TipsController.Text("视觉刺激");
        }
        else if (type == "Main")
        {
            return TipsController.Text("主场景");
        }
        return type;
    }

    /// <summary>
    /// Rewrites some stored game names to the keys used for localization; any other name passes
    /// through unchanged.
    /// </summary>
    private string AdaptName(string gameName){
        string result = string.Empty;
        if (gameName == "打彩蛋")
        {
            result = "射彩蛋";
        }
        else if (gameName == "同时视训练")
        {
            result = "同时视视频训练";
        }
        else if (gameName == "图像3D运动")
        {
            result = "图像3d运动";
        }
        else if (gameName == "融合视训练")
        {
            result = "融合视视频训练";
        }
        else if (gameName == "连连消消看")
        {
            result = "连线消消看";
        }
        else if (gameName == "远视力")
        {
            result = "远视力表";
        }
        else if (gameName == "立体式视频训练")
        {
            result = "立体视视频训练";
        }
        else
        {
            result = gameName;
        }
        return result;
    }
}
