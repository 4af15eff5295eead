/*
 * Spawns random bubble prefabs at random intervals, at random points inside LimitBox's box, under
 * the object named "main". Start works out the box bounds once from LimitBox's position and local
 * scale, so later changes to LimitBox are not picked up. Update counts a cooldown down, and when
 * it reaches zero gives the bubble a random scale, flip and upward impulse, then destroys it after
 * 25 seconds.
 */
using UnityEngine;

public class Tss_003_CreatQipao : MonoBehaviour
{
    [Tooltip("The prefabs that can be thrown")]
    public GameObject[] QiqiuPrefabs;
    
    [Tooltip("The minimum delay between throws in seconds")]
    public float DelayMin = 0.5f;
    
    [Tooltip("The maximum delay between throws in seconds")]
    public float DelayMax = 2f;
    [SerializeField]
    float cooldown = 0f;
    [Tooltip("定义最小缩放比例")]
    public float ScaleMin = 0.8f;
    [Tooltip("定义最大缩放比例")]
    public float ScaleMax = 1f;

    [Tooltip("定义最小速率比例")]
    public float SpeedMin = 0.4f;
    [Tooltip("定义最大速率比例")]
    public float SpeedMax = 0.8f;

    [Tooltip("定义气泡产生的范围")]
    public GameObject LimitBox;
    float min_x, max_x, min_y, max_y, min_z, max_z;
    void Start()
    {
        // Each bound is the centre plus or minus half the scale. For example, a centre x of 0 with
        // a scale x of 10 gives a range from -5 to 5.
        min_x = LimitBox.transform.position.x-LimitBox.transform.localScale.x/2;
        max_x = LimitBox.transform.position.x+LimitBox.transform.localScale.x/2;
        min_y = LimitBox.transform.position.y-LimitBox.transform.localScale.y/2;
        max_y = LimitBox.transform.position.y+LimitBox.transform.localScale.y/2;
        min_z = LimitBox.transform.position.z-LimitBox.transform.localScale.z/2;
        max_z = LimitBox.transform.position.z+LimitBox.transform.localScale.z/2;
    }

    void Update()
    {
        cooldown -= Time.deltaTime;
        if (cooldown <= 0f)
        {
            // A random delay is drawn, where float Random.Range can return either end value.
            cooldown = Random.Range(DelayMin, DelayMax); // Restart the cooldown           
            if (QiqiuPrefabs != null && QiqiuPrefabs.Length > 0)  // If the Throwable prefab isn't null and there is at least 1 element in the array...
            {
                // Integer Random.Range leaves out its upper value, so the index runs from 0 to
                // Length - 1.
                int index = UnityEngine.Random.Range(0, QiqiuPrefabs.Length); // ...get a random index from the array...
                GameObject bubble = Instantiate(QiqiuPrefabs[index]); // ...instantiate a new gameobject from it...
                // An active object named "main" must exist, because the bubble is reparented under
                // it each time one spawns.
                bubble.transform.SetParent(GameObject.Find("main").transform);
                Rigidbody2D body = bubble.GetComponent<Rigidbody2D>(); 
                float scale = Random.Range(ScaleMin, ScaleMax); //获取随机的体积集群 引索

                float speed = Random.Range(SpeedMin, SpeedMax); //获取随机的速度群引索

                Vector3 pos=new Vector3(Random.Range(min_x,max_x),Random.Range(min_y,max_y),Random.Range(min_z,max_z));//在LimitBox的范围内生成泡泡                
                // The result is 0 or 1, so each bubble has an even chance of being flipped.
                int flip = Random.Range(0, 2);    
                bubble.transform.position = pos;

                // The prefab's own scale is multiplied. For example, a prefab scale of 1.2 with a
                // draw of 0.9 gives 1.08.
                bubble.transform.localScale =  bubble.transform.localScale * scale; //改变气泡的大小

                //对气泡进行翻转
                if (flip == 1)
                {
                    // A 180-degree turn around Y mirrors the 2D bubble horizontally.
                    bubble.transform.localRotation = Quaternion.Euler(0, -180f, 0);
                }
                else
                {
                    bubble.transform.localRotation = Quaternion.Euler(0, 0f, 0);
                }
                if (body != null) //给泡泡添加上力，改变其运动方式
                {                 
                    // An impulse changes the velocity at once, by speed divided by the body's
                    // mass, instead of pushing over time.
                    body.AddForce(Vector2.up * speed,ForceMode2D.Impulse);
                }

                if (bubble != null)  // ...tell it to destroy itself (and its attached Game Object) in 25 seconds
                {
                    Destroy(bubble, 25f);
                }
            }
        }
    }

}
