/*
 * Runs one jigsaw level. Awake collects the target slots, which are the children of the object
 * named by pointName, and sets num to their count. When a Picture_sjjx_003 piece is released, it
 * calls Decide with its id. A drop within 2.1 units of slot id snaps the piece there, adds 10 to
 * the shared score and decrements num; any other drop sends the piece back to oldVec. Update
 * watches num, and at zero it removes the picture, hides the occlusion image, plays the win clip
 * and schedules Win, which switches the level panel and reports the score.
 */
using FenviRenV2.Engine;
using System.Collections.Generic;
using UnityEngine;

namespace sjjx_003
{
    public class GameController_sjjx_003 : MonoBehaviour
    {
        /// <summary>
        /// 关卡界面
        /// </summary>
        public int levelNum;

        /// <summary>
        /// 单个拼图
        /// </summary>
        public GameObject picture;

        /// <summary>
        /// 是否结束
        /// </summary>
        bool over = false;

        /// <summary>
        /// 正确音效
        /// </summary>
        public AudioClip crooectClip;

        public GameObject OcclusionImg;

        public AudioClip winClip;
        public static GameController_sjjx_003 instance;
        public string pointName;
        public List<Transform> pointList;
        public int num;

        void Awake()
        {
            instance = this;

            pointList = new List<Transform>();

            // Slots follow child order in the hierarchy, so a piece's id must equal its slot's
            // child index. An id outside 0..count-1 makes the pointList lookup in Decide throw.
            foreach (Transform pos in GameObject.Find(pointName).transform)
            {
                pointList.Add(pos);
            }

            num = pointList.Count;
        }
        // Start is called before the first frame update
        void Start()
        {
            FilePath.IsPLAY = true;

            TreatManager.LastGameScore = 0;
        }

        // Update is called once per frame
        void Update()
        {
            if (over == true) { return; }
            if (num == 0)
            {
                Destroy(picture);

                OcclusionImg.SetActive(false);

                NewLevelController_sjjx_003.instance.PlayAudio(winClip);

                // Win is invoked by name after 2 seconds of scaled time, and over is set in the
                // same frame so this block runs once.
                Invoke("Win", 2);

                over = true;
            }
        }

        public void Decide(int id, Transform t)
        {
            if (over == true) { return; }
            int a = t.GetComponent<Picture_sjjx_003>().id;

            // 2.1 is a world-unit radius around the slot. For example, a piece at (1.5, 1.5) over
            // a slot at (0, 0) with the same z is about 2.12 away, so it goes back to oldVec.
            if(Vector3.Distance(t.position,pointList[id].position) <= 2.1f)
            {
                NewLevelController_sjjx_003.instance.PlayAudio(crooectClip);

                t.position = pointList[id].position;
                num--;

                NewLevelController_sjjx_003.instance.score += 10;

                TreatManager.LastGameScore = NewLevelController_sjjx_003.instance.score;
                t.GetComponent<Picture_sjjx_003>().isClick = true;
                t.position = new Vector3(t.position.x, t.position.y, -1);
            }
            else
            {
                t.position = t.GetComponent<Picture_sjjx_003>().oldVec;
            }
        }

        void Win()
        {
            Debug.Log("WIn");
            // isGo makes NewLevelController_sjjx_003's Update advance its level counter on its
            // next frame.
            NewLevelController_sjjx_003.instance.isGo = true;
            over = false;
            NewLevelController_sjjx_003.instance.LevelUp(levelNum);

            //上报游戏数据
            TreatManager.UpgameRecordLogInGame();
            TreatManager.LastGameScore = 0;

        }
    }
}
