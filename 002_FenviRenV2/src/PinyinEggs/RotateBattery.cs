/*
 * Runs a pinyin shooting game's turret. Each frame the turret's parent turns to face the mouse.
 * Once started, a click outside the rectangles r1 to r3 fires a bullet loaded from a bundle,
 * spends one of 20 bullets and locks firing for 0.7 seconds. OnClickBtnStart fills a queue of
 * pinyin names, and UpdateTipsPinyin shows the current target with a preview of the next. GameOver
 * runs when the timer or the bullets reach zero; it clears the queue, hides the turret and opens
 * the game-over panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PinyinEggs
{
    public class RotateBattery : MonoBehaviour
    {
        #region 声明和初始化
        /// <summary>
        /// 当前UI是否点击中
        /// </summary>
        public static bool UI_PRESSING = false;
        #region 组件
        public Button btnStart;
        public Button btnNextLevel;
        public GameObject batteryParent;//炮台位置父物体
        public GameObject battery;//炮台
        public GameObject canvas;//获取鼠标位置
        public GameObject levelSpeek;
        public GameObject imgTipsPinyin;
        public GameObject goTimeBG;
        private Text txtTipsLeft;
        private Text txtTipsRight;
        public Text bt;
        private GameObject start;
        private GameObject bg2;
        #endregion
        #region 变量
        /// <summary>
        /// Filled by AddQue, advanced by UpdateTipsPinyin and emptied only by GameOver.
        /// </summary>
        public Queue quePinyin = new Queue();//拼音
        public string answer = "";//记录最后消除拼音
        public bool isBulletFire = true;//发射子弹
        //鼠标坐标->让炮台转向鼠标方向
        private Vector3 pos1;
        private Vector3 pos;
        public Camera cam;
        public bool isStart = false;//游戏是否开始
        private GameObject bullet;
        public float timer = 0;//倒计时
        private int bulletNum = 20;//子弹数量
        public int BulletNum { get => bulletNum; set => bulletNum = value; }
        public int level = 0;//关卡数量
        /// <summary>
        /// Seconds per level, loaded into timer at each start or next level.
        /// </summary>
        public float TOTAL_TIME = 300f;//小于5分钟
        //计算UI面板
        public RectTransform r1;
        public RectTransform r2;
        public RectTransform r3;
        public UIFrameEventAction ui;
        #endregion
        #endregion
        #region 内置函数
        private void Start()
        {
            //游戏开始页面
            btnStart = GameObject.Find("startBtn").GetComponent<Button>();
            // These lookups overwrite any Inspector values for btnStart, btnNextLevel, levelSpeek,
            // imgTipsPinyin and goTimeBG, so the named objects must exist.
            btnNextLevel = transform.parent.parent.transform.Find("levelSpeek/btnNext").GetComponent<Button>();
            // Only listeners added from script are removed, so running Start again does not stack
            // duplicate handlers.
            btnStart.onClick.RemoveAllListeners();
            btnStart.onClick.AddListener(OnClickBtnStart);
            btnNextLevel.onClick.RemoveAllListeners();
            btnNextLevel.onClick.AddListener(OnClickBtnNextLevel);
            //拼音提示
            txtTipsLeft = transform.parent.parent.Find("imgTipsPinyin").transform.Find("txtLeft").GetComponent<Text>();
            txtTipsRight = transform.parent.parent.Find("imgTipsPinyin").transform.Find("txtRight").GetComponent<Text>();
            //游戏开始
            start = GameRoot.ins.transform.Find("start").gameObject;
            //游戏说印版
            levelSpeek = GameRoot.ins.transform.Find("levelSpeek").gameObject;
            //拼音提示
            imgTipsPinyin = GameRoot.ins.transform.Find("imgTipsPinyin").gameObject;
            //游戏时间，由小到大填充
            goTimeBG = GameRoot.ins.transform.Find("imgTimeBG").gameObject;
            goTimeBG.SetActive(false);
            bg2 = GameRoot.ins.transform.Find("bg2").gameObject;
            //初始加载游戏
            OnClickBtnStart();
        }

        private void Update()
        {
            // Runs even before the game starts or after it ends, so the turret always faces the
            // mouse.
            UpdateBullet();
            RotateBatteryF();
            if (isStart)
            {
                UpdateTimers();
                //点击旋转和发射
                if (Input.GetMouseButtonDown(0) && isBulletFire && !UI_PRESSING)
                {
                    #region 计算点击UI
                    bool isClick1, isClick2, isClick3;
                    // The overload without a camera suits a screen-space overlay canvas.
                    isClick1 = RectTransformUtility.RectangleContainsScreenPoint(r1, Input.mousePosition);
                    isClick2 = RectTransformUtility.RectangleContainsScreenPoint(r2, Input.mousePosition);
                    isClick3 = RectTransformUtility.RectangleContainsScreenPoint(r3, Input.mousePosition);
                    #endregion
                    if (!isClick1 && !isClick2 && !isClick3)
                    {
                        //子弹数量
                        BulletNum--;
                        // Firing stays locked until BulletTimer reopens it 0.7 seconds later.
                        isBulletFire = false;
                        //计时器和发射
                        StartCoroutine(BulletTimer());
                        UpdateBullet();
                        #region 发射子弹
                        GameRoot.ins.UIClickAudio(GameRoot.bn_AudioHit);
                        GameObject gobjPre = BundleUnit.LoadBundle<GameObject>(GameRoot.bn_bullet);
                        bullet = Instantiate(gobjPre);
                        bullet.transform.SetParent(GameRoot.ins.bornParent);
                        GameRoot.ins.PlayShoot();
                        // Rotation and position are copied as local values, so after SetParent
                        // they are read in bornParent's space.
                        bullet.transform.localRotation = this.battery.transform.localRotation;
                        bullet.transform.localPosition = this.battery.transform.localPosition;
                        #endregion
                    }
                }
                // The 20th shot ends the game; GameOver clears isStart, so this check stops.
                if (BulletNum == 0)
                {
                    GameOver();
                }
            }
        }
        #endregion
        #region 自定义函数

        /// <summary>
        /// 旋转发射炮
        /// </summary>
        private void RotateBatteryF()
        {
            // Vector3.Angle is unsigned (0 to 180), so the sign comes from which side of the
            // parent the point lies. A point straight right of the parent gives -90, and straight
            // left gives +90.
            RectTransformUtility.ScreenPointToWorldPointInRectangle(batteryParent.GetComponent<RectTransform>(),
                 new Vector2(Input.mousePosition.x, Input.mousePosition.y), null, out pos);
            float angle;
            if (pos.x > transform.parent.position.x)
            {
                angle = -Vector3.Angle(Vector3.up, pos - transform.parent.position);
            }
            else
            {
                angle = Vector3.Angle(Vector3.up, pos - transform.parent.position);
            }
            transform.parent.localRotation = Quaternion.Euler(0, 0, angle);
        }
        /// <summary>
        /// 开始按钮回调
        /// </summary>
        public void OnClickBtnStart()
        {
            GameRoot.ins.ui.CloseGameoverPanel();
            bg2.SetActive(false);
            // Raises the turret into play; GameOver lowers it to -600.
            transform.parent.localPosition = new Vector3(0, -428, 1.4f);
            //开始按钮
            start.SetActive(false);
            // GameOver resets level to 0, so a start after it always begins at level 1.
            level++;
            timer = TOTAL_TIME;
            bulletNum = 20;
            // AddQue appends to whatever is still queued.
            AddQue();
            UpdateTipsPinyin();//开始关卡，开始拼音
            UpdateBullet();//子弹
            UpdateTimers();//倒计时
            levelSpeek.SetActive(false);//主面板
            // isStart turns true one scaled second later, so the timer and firing wait until then.
            StartCoroutine(IsStart());
            imgTipsPinyin.SetActive(true);//拼音提示
            goTimeBG.SetActive(true);//游戏时间
            GameRoot.ins.bornPrefabs.isProps = true;//加载道具
                                                    // 关闭游戏结束面板
            GameRoot.ins.ui.CloseGameoverPanel();
        }
        /// <summary>
        /// 下一关按钮回调
        /// </summary>
        private void OnClickBtnNextLevel()
        {
            // After level 3 the button returns to the start screen and resets level. Otherwise the
            // next level begins at once, without IsStart's delay, and continues the same pinyin
            // queue.
            if (level == 3)
            {
                start.SetActive(true);
                BulletNum = 20; //2.14新增
                level = 0;
            }
            else
            {
                start.SetActive(false);
                level++;
                UpdateTipsPinyin();
                BulletNum = 20; //2.14新增
                timer = TOTAL_TIME;
                isStart = true;
                imgTipsPinyin.SetActive(true);//拼音提示
                goTimeBG.SetActive(true);//游戏时间
                GameRoot.ins.bornPrefabs.isProps = true;//加载道具
            }
            UpdateBullet(); //2.14新增
            transform.parent.localPosition = new Vector3(0, -428, 1.4f);
            GameRoot.ins.StopAudio();
            levelSpeek.SetActive(false);//主面板
        }
        /// <summary>
        /// 加载随机拼音队列
        /// </summary>
        private void AddQue()
        {
            //用switch判断把东西放入队列，单韵母,声母，音节
            for (int i = (int)pinyinType.a; i < (int)pinyinType.e; i++)
            {
                // Upper bounds are exclusive, so e, tt and zhe are not enqueued. The strings are
                // the enum member names, in declaration order.
                quePinyin.Enqueue(((pinyinType)i).ToString());
            }
            for (int i = (int)pinyinType.b; i < (int)pinyinType.tt; i++)
            {
                quePinyin.Enqueue(((pinyinType)i).ToString());
            }
            for (int i = (int)pinyinType.ya; i < (int)pinyinType.zhe; i++)
            {
                quePinyin.Enqueue(((pinyinType)i).ToString());
            }
        }
        /// <summary>
        /// 清空提示拼音队列
        /// </summary>
        private void ClearQue()
        {
            quePinyin.Clear();
        }
        /// <summary>
        /// 提示拼音
        /// </summary>
        public void UpdateTipsPinyin()
        {
            // With an empty queue, answer and both tip texts keep their old values.
            if (quePinyin.Count != 0)
            {
                // answer takes the head of the queue, and the right-hand text previews the next
                // item without removing it (empty after the last one).
                answer = (quePinyin.Dequeue()).ToString();
                txtTipsLeft.text = answer;
                txtTipsRight.text = quePinyin.Count != 0 ? quePinyin.Peek().ToString() : "";
            }
        }
        /// <summary>
        /// 计时器
        /// </summary>
        public void UpdateTimers()
        {
            // Called every frame while isStart and once from OnClickBtnStart. "f0" rounds, so 12.6
            // shows 13. At or below zero it calls GameOver, which stops further calls by clearing
            // isStart.
            timer -= Time.deltaTime;
            if (timer > 0)
            {
                ui.SetTimeText(timer.ToString("f0"));
            }
            else
            {
                GameOver();
            }
        }
        /// <summary>
        /// 子弹数量刷新
        /// </summary>
        public void UpdateBullet()
        {
            bt.text = TipsController.Text("子弹数量") + " : " + BulletNum.ToString();
        }
        /// <summary>
        /// 子弹冷却时间
        /// </summary>
        /// <returns></returns>
        IEnumerator BulletTimer()
        {
            yield return new WaitForSeconds(0.7f);
            isBulletFire = true;
        }
        IEnumerator IsStart()
        {
            yield return new WaitForSeconds(1f);
            isStart = true;
        }
        private void GameOver()
        {
            ClearQue();
            // bulletNum and timer are left as they are; OnClickBtnStart restores both.
            level = 0;
            isStart = false;
            levelSpeek.SetActive(false);
            Debug.LogError(timer);
            transform.parent.localPosition = new Vector3(0, -600, 1.4f);
            ui.OpenGameoverPanel();
        }
        #endregion
    }
}
