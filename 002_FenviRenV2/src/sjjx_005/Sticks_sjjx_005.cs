/*
 * Makes each numbered stick clickable: child 0 holds its number as TextMesh text, and child 1 is
 * its arm point. A click is ignored while the level controller's isCorrect or isOver is set.
 * Otherwise it records this stick as the controller's armPoint. If the number equals the
 * controller's result, the stick also becomes the controller's stick and CorrectEvent runs;
 * otherwise WrongEvent runs.
 */
using UnityEngine;

namespace sjjx_005
{
    public class Sticks_sjjx_005 : MonoBehaviour
    {

        //控制器
        private NewGameController_sjjx_005 controller;

        //木棍号码
        private int numId;

        //木棍标签
        private TextMesh numText;

        //指向物体的指针
        public Transform armPoint;

        // Start is called before the first frame update
        void Start()
        {
            controller = GameObject.Find("controller").GetComponent<NewGameController_sjjx_005>();

            numId = int.Parse(transform.GetChild(0).GetComponent<TextMesh>().text);

            armPoint = transform.GetChild(1).transform;
        }

        void OnMouseDown()
        {
            if(NewLevelController_sjjx_005.instance.isCorrect == true)  { return; }

            if (NewLevelController_sjjx_005.instance.isOver == true) { return; }

            controller.armPoint = this.gameObject.transform;

            // The label is parsed again at click time instead of reusing numId.
            if(int.Parse(transform.GetChild(0).GetComponent<TextMesh>().text) == controller.result)
            {

                controller.stick = this.gameObject;

                NewLevelController_sjjx_005.instance.CorrectEvent();
                
            }
            else
            {                
                NewLevelController_sjjx_005.instance.WrongEvent();
            }
        }

    }
}
