/*
 * Attached to each matchable piece. It holds the Id and the side value a that Controller_tss_006
 * compares. It forwards mouse clicks to that controller unless a match is being resolved or the
 * level is over. It also shows a selection frame, built from the controller's kuang prefab on
 * first use and reused afterward.
 */
using UnityEngine;

namespace tss_006
{
    public class FruitController_tss_006 : MonoBehaviour
    {
        public int Id;
        public int a;
        SpriteRenderer render;

        public GameObject kuang;


        private void Awake()
        {
            render = GetComponent<SpriteRenderer>();
        }

        // Use this for initialization
        void Start()
        {

        }

        void OnMouseDown()
        {
            if (!Controller_tss_006.Instance.isClick)
            {
                if (LevelController_tss_006.instance.isOver == false)
                {
                    Controller_tss_006.Instance.ClickMessage(this.gameObject);                

                }
            }
            // The selection frame moves to this piece on every click, even when the click is not
            // passed on for matching.
            Controller_tss_006.Instance.ShowAndHideBox(this);
        }

        public void ShowBox()
        {
            Debug.Log("ShowBox");
            if (kuang == null)
            {
                // The frame is created as a child of this piece, so it follows the piece and is
                // destroyed with it.
                kuang = Instantiate(Controller_tss_006.Instance.kuang, transform);
            }
            kuang.SetActive(true);
        }

        public void HideBox()
        {
            Debug.Log("HideBox");
            if (kuang != null)
            {
                kuang.SetActive(false);
            }
        }

        public void DestroyThis()
        {
            Destroy(gameObject);
        }

    }

}
