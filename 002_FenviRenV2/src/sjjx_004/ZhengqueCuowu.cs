using UnityEngine;

namespace sjjx_004
{

    public class ZhengqueCuowu : MonoBehaviour
    {
        GameController gc;

        float timer = 0;
        // Use this for initialization
        void Start()
        {

            gc = GameObject.Find("GameController").GetComponent<GameController>();
        }

        // Update is called once per frame
        void Update()
        {
            //重新加载场景关闭
            if (this.gameObject.name == "tuichu")
            {
                // Only on the object named "tuichu". While it is active, it re-sets isStart every
                // frame, blocking answers.
                gc.isStart = true;
                return;
            }
        }

    }

}
