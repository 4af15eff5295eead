/*
 * Makes one jigsaw piece draggable with the mouse and hands the drop to
 * GameController_sjjx_003.Decide. Hovering lifts the piece to z = -2 and shows its frame. Dragging
 * moves it by the mouse's screen delta, and releasing asks the controller whether it landed in
 * slot id. Every handler stops once the level controller reports isWin, and all but OnMouseExit
 * also stop once isClick marks the piece as placed.
 */
using UnityEngine;

namespace sjjx_003
{
    public class Picture_sjjx_003 : MonoBehaviour
    {
        public Vector3 oldVec;

        /// <summary>
        /// 鼠标贴合的边框
        /// </summary>
        public GameObject pictureFrame;

        /// <summary>
        /// 物体是否被点击
        /// </summary>
        public bool isClick;

        public int id;
        // Start is called before the first frame update
        void Start()
        {
            oldVec = transform.position;

            isClick = false;
        }
        Vector3 last;
        private void OnMouseDown()
        {
            if (NewLevelController_sjjx_003.instance.isWin == true) { return; }
            if (isClick == true) { return; }
            // oldVec is refreshed on each press, so a rejected drop returns the piece to where
            // this drag began.
            oldVec = transform.position;
            last = Input.mousePosition;
        }
        private void OnMouseDrag()
        {

            if (NewLevelController_sjjx_003.instance.isWin == true) { return; }

            if (isClick == true) { return; }

            // The piece moves in screen space: only the x and y of the mouse delta are added, so
            // the piece keeps its own screen depth when converted back to world space.
            Vector3 piecePos = Camera.main.WorldToScreenPoint(transform.position);

            Vector3 mousePos = Input.mousePosition;

            Vector3 mouseDelta = mousePos - last;

            mouseDelta.z = 0;

            piecePos = Camera.main.ScreenToWorldPoint(piecePos + mouseDelta);

            transform.position = piecePos;

            last = mousePos;
        }

        private void OnMouseEnter()
        {
            if (NewLevelController_sjjx_003.instance.isWin == true) { return; }

            if (isClick == true) { return; }
            transform.position = new Vector3(transform.position.x, transform.position.y, -2);

            pictureFrame.SetActive(true);
        }

        private void OnMouseExit()
        {
            if (NewLevelController_sjjx_003.instance.isWin == true) { return; }

            transform.position = new Vector3(transform.position.x, transform.position.y, 0);

            pictureFrame.SetActive(false);
        }

        private void OnMouseUp()
        {
            if (NewLevelController_sjjx_003.instance.isWin == true) { return; }

            if (isClick == true) { return; }

            GameController_sjjx_003.instance.Decide(id, transform);
        }
    }
}
