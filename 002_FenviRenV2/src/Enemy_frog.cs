/*
 * Moves a UI sprite sideways at a random speed between two side colliders, mirroring it to face
 * its direction and reversing when it touches either side.
 */
using UnityEngine;
using UnityEngine.UI;

public class Enemy_frog : MonoBehaviour
{
    bool move_right = true;//向右移动

    public float speed;
    // Start is called before the first frame update
    void Start()
    {
        // Random.Range(0,2) returns 0 or 1, giving an even chance of starting leftward.
        if(Random.Range(0,2) == 0)
            move_right = false;

        // The int overload gives a whole-number speed from 100 to 179 units per second.
        speed = Random.Range(100, 180);
        
        Vector2 pos =  this.transform.GetComponent<RectTransform>().anchoredPosition;
        // Shifts the start height by -50 to 49 so several frogs do not line up.
        this.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(pos.x, pos.y+ Random.Range(-50, 50));
        
    }

    // Update is called once per frame
    void Update()
    {
        if (move_right)
        {
            MoveRight();
        }
        else
        {
            MoveLeft();
        }
        
    }

    /// <summary>
    /// 向左移动
    /// </summary>
    void MoveLeft()
    {
        // Rotating 180 degrees about Y mirrors the sprite so it faces left.
        this.transform.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 180, 0);
        //先沿x轴移动  
        this.transform.Translate(Vector3.left * Time.deltaTime * speed, Space.World);
    }
    void MoveRight()
    {

        this.transform.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, 0) ;
        //先沿x轴移动  
        this.transform.Translate(Vector3.right * Time.deltaTime * speed);
    }

    /// <summary>
    /// Matches by name substring, so any collider whose name contains the side label turns the
    /// frog.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other) {
        // 碰撞到左侧collider
        if (other.name.Contains("LeftSideCollider"))
            move_right = true;

        if (other.name.Contains("RightSideCollider"))
            move_right = false;
    }
}
