/*
 * Runs a pairing game in which a red piece and a blue piece with the same sprite-derived Id must
 * be matched. InitGame gives each prefab its Id and side, collects spawn points, places one
 * shuffled red and one shuffled blue piece per point, and creates a line renderer. ClickMessage is
 * called from each piece's click handler. It compares the last two clicks; on a match it scores,
 * draws a line between the pieces and, after 0.3 seconds, hides and destroys both. Ten matches in
 * a row raise Alpha and any mismatch lowers it, within 0.2 to 1. Each 24th match triggers a win
 * and a new board two seconds later.
 */
using DG.Tweening;
using FenviRenV2;
using FenviRenV2.Data;
using FenviRenV2.Engine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace tss_006
{
    public class Controller_tss_006 : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake; pieces reach the controller through this field, so only one
        /// controller should exist in the scene.
        /// </summary>
        public static Controller_tss_006 Instance;

        /// <summary>
        /// Filled from the children of the redPoint and bluePoint objects in hierarchy order. Spawn
        /// index i uses point i, so each side needs at least as many points as there are prefabs.
        /// </summary>
        List<Transform> redListPos;
        List<Transform> blueListPos;

        public List<GameObject> redPrefabsList;
        public List<GameObject> bluePrefabsList;

        //鼠标点击次数记录
        public int mouseIndex;
        //鼠标点击记录
        public List<GameObject> clickList;

        //画线的材料
        public Material lineMaterial;
        //线
        LineRenderer line;

        int matchedPairs;
        /// <summary>
        /// True from a match until DestoryLine finishes. While it is set, FruitController_tss_006
        /// sends no clicks, so the two pieces DestoryLine removes stay the last two in clickList.
        /// </summary>
        public bool isClick;
        public TreatManager.AdjuectData checkData;
        public Text alText;

        public GameObject kuang;

        public Text textAlpha;
        /// <summary>
        /// Counts matches made since the last mismatch; it goes back to 0 on every tenth match and
        /// on every miss.
        /// </summary>
        int index_ColorCtrl = 0;//好次数记录

        private void Awake()
        {
            checkData = TreatManager.AdjustSetting("simultaneousvisioncheck");
            Instance = this;
            mouseIndex = 0;
            isClick = false;
            print("Controller_Awake");
            ColorBlueAndRed.checkData = Instance.checkData;
            // Shows Alpha as a rounded percentage, so 0.35 is shown as 35%.
            textAlpha.text = TipsController.Text("对比度") + "：" + Mathf.RoundToInt(checkData.Alpha * 100).ToString() + "%";
        }

        // Use this for initialization
        void Start()
        {
            print("Controller_Start");
            InitGame();
            // The background volume comes from the saved Sound_BG setting, with "0" as the
            // default. float.Parse throws if the stored text is not a number.
            Camera.main.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG", "0"));
            TreatManager.LastGameScore = 0;

            alText.text = "透明度：" + checkData.Alpha;
            FilePath.IsPLAY = true;
        }
        /// <summary>
        /// 游戏内部难度调节动态计算
        /// </summary>
        void Good_Index_ColorCtrl()
        {
            //一次连击
            index_ColorCtrl++;
            // On the tenth match in a row, the count restarts and Alpha is raised by one step.
            if (index_ColorCtrl == 10)
            {
                index_ColorCtrl = 0;
                ColorCtrl();//加难度

            }
        }
        void ColorCtrl(bool isgood = true)
        {
            // The "正常" (normal) setting leaves Alpha unchanged, and the alpha text and colors are
            // not refreshed.
            if (checkData.mainEye == "正常")
            {
                return;
            }
            if (isgood)
            {
                checkData.Alpha += GameParam.sameTimeVal;
            }else
            {
                checkData.Alpha -= GameParam.sameTimeVal;
            }

            
            // Alpha is kept between 0.2 and 1. With a step of 0.1, 0.95 rises to 1.05 and is cut
            // back to 1, and 0.25 falls to 0.15 and is raised to 0.2.
            if (checkData.Alpha > 1)
            {
                checkData.Alpha = 1;
            }

            if (checkData.Alpha <= 0.2f)
            {
                checkData.Alpha = 0.2f;
            }
            textAlpha.text = TipsController.Text("对比度") + "：" + Mathf.RoundToInt(checkData.Alpha * 100).ToString()+"%";
            SetCol(checkData);
        }



        /// <summary>
        /// Updates only the side that matches the eye setting. Left-eye cases give the red color
        /// the new alpha and refresh each red piece; right-eye cases give the cyan color the new
        /// alpha and refresh each blue piece. Pieces destroyed after a match stay in the lists and
        /// compare equal to null, so those entries are skipped.
        /// </summary>
        void SetCol(TreatManager.AdjuectData data)
        {
            if (data.mainEye == "左眼为主导眼" || checkData.mainEye== "左眼被抑制")
            {
                data.colorR = new Color(1, 0, 0, data.Alpha);
                foreach (var v in go_listR)
                {
                    if (v != null) {
                        v.transform.GetComponent<ColorBlueAndRed>().DoInit();
                }
                }

            }
            if (data.mainEye == "右眼为主导眼" || checkData.mainEye == "右眼被抑制")
            {
                data.colorL = new Color(0, 1, 1, data.Alpha);

                foreach (var v in go_listB)
                {
                    if (v != null)
                    {
                        v.transform.GetComponent<ColorBlueAndRed>().DoInit();
                    }
                }
            }

        }

        void Bad_Index_ColorCtrl()
        {
            index_ColorCtrl = 0;
            // A mismatch clears the run of matches and lowers Alpha by one step.
            ColorCtrl(false);

        }

        //生成
        List<Transform> go_listR = new List<Transform>();
        /// <summary>
        /// Hold the pieces spawned for the current board so SetCol can recolor them. Both lists are
        /// cleared each time a new board is built.
        /// </summary>
        List<Transform> go_listB = new List<Transform>();


        // 初始化游戏
        public void InitGame()
        {
            print("Controller_InitGame");
            // Id is the sprite name parsed as an integer, and int.Parse throws on a name that is
            // not numeric. a marks the side: 1 for red and 2 for blue. bluePrefabsList is read
            // with the same index i, so it must be at least as long as redPrefabsList.
            for (int i = 0; i < redPrefabsList.Count; i++)
            {
                redPrefabsList[i].GetComponent<FruitController_tss_006>().Id = int.Parse(redPrefabsList[i].GetComponent<SpriteRenderer>().sprite.name);
                bluePrefabsList[i].GetComponent<FruitController_tss_006>().Id = int.Parse(bluePrefabsList[i].GetComponent<SpriteRenderer>().sprite.name);
                redPrefabsList[i].GetComponent<FruitController_tss_006>().a = 1;
                bluePrefabsList[i].GetComponent<FruitController_tss_006>().a = 2;
            }

            redListPos = new List<Transform>();
            blueListPos = new List<Transform>();
            //点位
            foreach (Transform item in GameObject.Find("redPoint").transform)
            {
                redListPos.Add(item);
            }
            foreach (Transform item in GameObject.Find("bluePoint").transform)
            {
                blueListPos.Add(item);
            }

            CreatRendomLsit();
            //初始化线的设置
            line = new GameObject("Line").AddComponent<LineRenderer>();
            // A new LineRenderer object is created each time InitGame runs, including after each
            // win, and line then points to the newest one.
            line.transform.SetParent(GameObject.Find("main").transform);
            line.material = lineMaterial;
            line.sortingOrder = 20;
            line.startColor = Color.black;
            line.endColor = Color.black;
            line.startWidth = 0.02f;
            line.endWidth = 0.02f;


            mouseIndex = 0;
        }
        /// <summary>
        /// Shuffles by drawing without replacement. Each pass picks a random remaining red prefab
        /// and blue prefab, spawns them at point i on their side and then removes both picks, so
        /// each prefab appears once per board. The int overload of Random.Range excludes the upper
        /// bound, so r and m are always valid indexes.
        /// </summary>
        private void CreatRendomLsit()
        {
            go_listR.Clear();
            go_listB.Clear();
            List<GameObject> redList = new List<GameObject>(redPrefabsList);
            List<GameObject> blueList = new List<GameObject>(bluePrefabsList);

            for (int i = 0; i < redPrefabsList.Count; i++)
            {



                int r = Random.Range(0, redList.Count);
                int m = Random.Range(0, blueList.Count);
                GameObject go = Instantiate(redList[r], redListPos[i].position, Quaternion.identity);
                go.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
                go.GetComponent<BoxCollider>().size = new Vector3(1, 1, 1);
                go.transform.SetParent(GameObject.Find("main").transform);
                // The second SetParent replaces the first, so every spawned piece ends up under
                // the object object.
                go.transform.SetParent(GameObject.Find("object").transform);
                go.AddComponent<ColorBlueAndRed>();
                ColorBlueAndRed red = go.GetComponent<ColorBlueAndRed>();
                red.SetMin(0.585f); red.SetBorder(0.00189f);
                red.Color = Color.red;


                go_listR.Add(go.transform);


                
                GameObject go2 = Instantiate(blueList[m], blueListPos[i].position, Quaternion.identity);
                go2.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
                go2.GetComponent<BoxCollider>().size = new Vector3(1, 1, 1);
                go2.transform.SetParent(GameObject.Find("main").transform);
                go2.transform.SetParent(GameObject.Find("object").transform);
                go2.AddComponent<ColorBlueAndRed>();
                ColorBlueAndRed blue = go2.GetComponent<ColorBlueAndRed>();
                blue.SetMin(0.385f) ; blue.SetBorder(0.00189f);
                blue.Color = Color.blue;


                go_listB.Add(go2.transform);





                // Both picks are removed only after both spawns, so r and m stay valid indexes for
                // the whole pass.
                blueList.RemoveAt(m);
                redList.RemoveAt(r);
            }
        }
        //点击之后的操作
        public void ClickMessage(GameObject g)
        {
            LevelController_tss_006.instance.PlayAudio(LevelController_tss_006.instance.btnClip);
            clickList.Add(g);
            mouseIndex++;
            // On a mismatch mouseIndex is not reset, so from then on each new click is compared
            // with the click before it.
            if (mouseIndex >= 2)
            {
                if (clickList[clickList.Count - 1].GetComponent<FruitController_tss_006>().Id == clickList[clickList.Count - 2].GetComponent<FruitController_tss_006>().Id)
                {
                    // Two clicks with the same Id on the same side, such as clicking one piece
                    // twice, neither score nor count as a miss.
                    if (clickList[clickList.Count - 1].GetComponent<FruitController_tss_006>().a
                        != clickList[clickList.Count - 2].GetComponent<FruitController_tss_006>().a)
                    {
                        matchedPairs++;
                        LevelController_tss_006.instance.AddScore();
                        Good_Index_ColorCtrl();
                        SetLine(clickList[clickList.Count - 1], clickList[clickList.Count - 2], line);
                        isClick = true;

                        StartCoroutine(DestoryLine());
                        mouseIndex = 0;
                        // matchedPairs is never reset, so a win fires at 24, 48, 72 matches and so on.
                        if (matchedPairs % 24 == 0 && matchedPairs != 0)
                        {

                            LevelController_tss_006.instance.PlayAudio(LevelController_tss_006.instance.winClip);
                            LevelController_tss_006.instance.WinCallBack();
                            StartCoroutine(Init());
                        }
                    }


                }
                else
                {
                    Bad_Index_ColorCtrl();
                }
            }
        }
        public FruitController_tss_006 curr;
        /// <summary>
        /// Only one selection frame is visible at a time: the previously selected piece's frame is
        /// hidden before this piece's frame is shown.
        /// </summary>
        public void ShowAndHideBox(FruitController_tss_006 go)
        {
            if (curr != null)
            {
                curr.HideBox();
            }
            go.ShowBox();
            curr = go;
        }
        //根据以点击的物体的位置坐标连线
        public void SetLine(GameObject g1, GameObject g2, LineRenderer l)
        {
            l.startColor = Color.black;
            l.endColor = Color.black;
            l.startWidth = 0.02f;
            l.endWidth = 0.02f;
            // Both ends of the line are placed at the world positions of the two clicked pieces.
            l.SetPosition(0, g1.transform.position);
            l.SetPosition(1, g2.transform.position);
        }


        //连接成功之后销毁物体
        IEnumerator DestoryLine()
        {
            // After 0.3 seconds the line collapses to the origin and the two most recent clicks
            // are removed from the board. Then clicks are allowed again.
            yield return new WaitForSeconds(0.3f);
            line.SetPosition(0, Vector3.zero);
            line.SetPosition(1, Vector3.zero);

            // SetActive(false) hides each piece at once, and Destroy then removes it at the end of
            // the frame.
            clickList[clickList.Count - 1].SetActive(false);
            clickList[clickList.Count - 1].GetComponent<FruitController_tss_006>().DestroyThis();

            clickList[clickList.Count - 2].SetActive(false);
            clickList[clickList.Count - 2].GetComponent<FruitController_tss_006>().DestroyThis();
            mouseIndex = 0;
            isClick = false;

        }

        IEnumerator Init()
        {
            // Waits two seconds, the same time the win image stays visible, before spawning a new
            // board.
            yield return new WaitForSeconds(2);
            InitGame();
        }

    }
}
