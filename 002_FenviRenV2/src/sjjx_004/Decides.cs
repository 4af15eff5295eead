/*
 * Answer button whose label holds an integer that is parsed into id every frame. A click is
 * ignored while GameController.isTime is set. Otherwise ClickAnwser compares the label with the
 * controller's result, draws the next question, and shows right or wrong feedback; isTime then
 * blocks further clicks until the coroutine clears it 1.5 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

namespace sjjx_004
{

    public class Decides : MonoBehaviour
    {

        GameController gc;

        public Text t;

        public int id;



        // Use this for initialization
        void Start()
        {
            gc = GameObject.Find("GameController").GetComponent<GameController>();
        }

        private void Update()
        {
            id = int.Parse(t.text);
        }

        public void OnMouseDown()
        {
            if (GameController.instance.isTime == true)
            {
                return;
            }
            else
            {
                RestartNums();
                ClickAnwser();
                GameController.instance.isTime = true;
                StartCoroutine(RestartNums());
            }
        }

        public void ClickAnwser()
        {
            // isStart is set every frame by a ZhengqueCuowu on an object named tuichu, and while
            // it holds, answers are not checked.
            if (gc.isStart == true)
            {
                return;
            }
            else
            {
                id = int.Parse(t.text);
                if (NumManager.Instance.Decide(gc.result, id) == true)
                {
                    // ChongZhi draws the next question before the feedback, so result already
                    // holds the new answer by the time Reply runs.
                    gc.ChongZhi();
                    gc.Reply();
                }
                else
                {
                    gc.ChongZhi();
                    gc.UnReply();
                }
            }
        }

        /// <summary>
        /// 1.5s后才能再次点击
        /// </summary>
        /// <returns>The nums.</returns>
        System.Collections.IEnumerator RestartNums()
        {
            yield return new WaitForSeconds(1.5f);
            GameController.instance.isTime = false;
        }
    }
}
