/*
 * Spawns balloon prefabs at random times inside a box. Start turns LimitBox's position and scale
 * into x, y and z ranges once, so it must run before the first spawn. Update counts cooldown down,
 * and at zero it draws the next delay, picks a prefab, and places it at a random point in those
 * ranges. It then scales the balloon, pushes it right and schedules its removal.
 */
using UnityEngine;

namespace Games_sjcj_dadiji
{
    public class CreatQipao : MonoBehaviour
    {

        [Tooltip("The prefabs that can be thrown")]
        public GameObject[] QiqiuPrefabs; // 气球预制体

        [Tooltip("The minimum delay between throws in seconds")]
        public float DelayMin = 0.5f; // 抛出最小延迟

        [Tooltip("The maximum delay between throws in seconds")]
        public float DelayMax = 2f; // 抛出最大延迟

        [Tooltip("定义最小缩放比例")]
        public float ScaleMin = 0.5f; // 定义最小缩放比例

        [Tooltip("定义最大缩放比例")]
        public float ScaleMax = 1f; // 定义最大缩放比例

        [Tooltip("定义最小速率比例")]
        public float SpeedMin = 0.5f; // 定义最小速率比例

        [Tooltip("定义最大速率比例")]
        public float SpeedMax = 1f; // 定义最大速率比例

        /// <summary>
        /// Its Inspector value sets how long the first spawn waits, and each spawn refills it with
        /// a delay between DelayMin and DelayMax.
        /// </summary>
        [SerializeField]
        private float cooldown; // 需要冷却

        [Tooltip("定义气泡产生的范围")]
        public GameObject LimitBox; // 限制气泡生成


        private float min_x;
        private float max_x;
        private float min_y;
        private float max_y;
        private float min_z;
        private float max_z;

        // Use this for initialization
        void Start()
        {
            // Get the left most x position
            min_x = LimitBox.transform.position.x - (LimitBox.transform.localScale.x / 2);
            // localScale is taken as the box's full size, so a box at x 4 with scale x 6 gives
            // spawn x from 1 to 7.
            max_x = LimitBox.transform.position.x + (LimitBox.transform.localScale.x / 2);

            // Get the top most y position
            min_y = LimitBox.transform.position.y - (LimitBox.transform.localScale.y / 2);
            max_y = LimitBox.transform.position.y + (LimitBox.transform.localScale.y / 2);

            // Get the back most z-position
            min_z = LimitBox.transform.position.z - (LimitBox.transform.localScale.z / 2);
            max_z = LimitBox.transform.position.z + (LimitBox.transform.localScale.z / 2);
        }

        // Update is called once per frame
        void Update()
        {
            // Update the cooldown then check if it's ready
            cooldown -= Time.deltaTime;
            // The leftover negative time is dropped, so each delay counts from the frame that
            // fired rather than the exact due moment.
            if (cooldown <= 0)
            {

                // Get the random delay first
                cooldown = Random.Range(DelayMin, DelayMax);

                // With no prefabs the delay is still re-rolled, so the spawner keeps ticking
                // without spawning.
                if (QiqiuPrefabs != null && QiqiuPrefabs.Length > 0)
                {

                    // 通过随机 让气球预制体出现 
                    int QiuType = Random.Range(0, QiqiuPrefabs.Length);
                    // 生成预制体
                    GameObject curQiqiu = Instantiate(QiqiuPrefabs[QiuType]);

                    // 挂在Main下
                    curQiqiu.transform.SetParent(GameObject.Find("main").transform);

                    // 获取气球的刚体
                    Rigidbody2D curQiqiuBody = curQiqiu.GetComponent<Rigidbody2D>();

                    // 生成缩放比例
                    float scale = Random.Range(ScaleMin, ScaleMax);

                    // 定义速率比例
                    float speed = Random.Range(SpeedMin, SpeedMax);

                    // 生产随机坐标
                    Vector3 curposition = new Vector3(Random.Range(min_x, max_x), Random.Range(min_y, max_y), Random.Range(min_z, max_z));


                    //设置面向
                    int randomDir = Random.Range(0, 2);


                    // The point is set in world space after the balloon is placed under the object
                    // named main.
                    curQiqiu.transform.position = curposition;

                    //修改缩放比
                    curQiqiu.transform.localScale = curQiqiu.transform.localScale * scale;

                    // 赋予他一个向右的力
                    if (curQiqiuBody != null)
                    {
                        // Prefabs without a Rigidbody2D still spawn but get no push.
                        curQiqiuBody.AddForce(Vector2.right * speed, ForceMode2D.Impulse);
                    }

                    //气球飞出去后消失
                    if (curQiqiu != null)
                    {
                        // Each balloon is removed 15 seconds after it spawns, wherever it is.
                        Destroy(curQiqiu, 15f);
                    }

                }
            }
        }

    }
}
