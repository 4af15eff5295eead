/*
 * A stationary E: each new level turns it to a random facing and places it at a random point.
 * Three grows or shrinks it on the same cycle as E3_017 but within 0.1 to 1. Init must run before
 * any other member, since it fetches the Image the rest use.
 */
using UnityEngine;
using UnityEngine.UI;
namespace sjjx_017
{

    public class E_017 : MonoBehaviour
    {
        public Arrow arrow = Arrow.Up;
        private Image imgE;
        private RectTransform imgERectTrans;

        float x = 200;
        float y = 200;

        private int level=1;
        public int Level
        {
            get
            {
                return level;
            }
            // Up to 15, the level is taken, the E is turned and moved, and surenum becomes 5 +
            // level. Above 15, the level goes back to 1 and the parent's GameRoot_017 ends the
            // game.
            set
            {
                if (value <= 15)
                {
                    level = value;
                    RotateE();
                    RDLocalPos();
                    surenum = 5 + level;
                }
                else
                {
                    level = 1;
                    transform.parent.GetComponent<GameRoot_017>().GameOver();
                }
            }
        }

        public int surenum = 5;


        int three = 1;
        public int Three
        {
            get
            {
                return three;
            }
            set
            {
                if (value == 1)
                {
                    SiziE(1.2f);
                }
                if (three % 3 == 0)
                {
                    SiziE(0.8f);
                }
                // Only x is checked, and both axes are set to the limit: a scale of 0.08 becomes
                // 0.1, and 1.2 becomes 1.
                if (imgE.transform.localScale.x <= 0.1f)
                {
                    imgE.transform.localScale = new Vector2(0.1f, 0.1f);
                }
                else if (imgE.transform.localScale.x > 1)
                {
                    imgE.transform.localScale = new Vector2(1, 1);
                }
                three = value;
            }
        }
        public void Init()
        {
            imgE = transform.GetComponent<Image>();
            imgERectTrans = transform.GetComponent<RectTransform>();
        }
        public void RotateE()
        {
            // rd is 1 to 4, and the rotation is cleared so the z angle is set from zero.
            int rd = Random.Range(1, 5);
            var x = imgE.transform.localRotation.x;
            var y = imgE.transform.localRotation.y;
            imgE.transform.localEulerAngles = Vector3.zero;
            arrow = (Arrow)rd;
            switch ((Arrow)rd)
            {
                case Arrow.None:
                    print("没有这个方法");
                    break;
                case Arrow.Up:
                    imgE.transform.Rotate(new Vector3(x, y, 90));
                    break;
                case Arrow.Down:
                    imgE.transform.Rotate(new Vector3(x, y, 270));
                    break;
                case Arrow.Left:
                    imgE.transform.Rotate(new Vector3(x, y, 180));
                    break;
                case Arrow.Right:
                    imgE.transform.Rotate(new Vector3(x, y, 0));
                    break;
                default:
                    break;
            }
        }
        public void RDLocalPos()
        {
            float x = Random.Range(-800f, 800f);
            float y = Random.Range(-450f, 450f);
            // The Image shares this transform, so this moves the E itself and keeps its z.
            imgE.transform.localPosition = new Vector3(x, y, transform.localPosition.z);
        }
        public void SiziE(float f)
        {
            imgE.transform.localScale = new Vector2(imgE.transform.localScale.x * f, imgE.transform.localScale.y * f);
        }
    }
}
