/*
 * A moving target E that glides to random points and takes a new color and facing whenever it
 * arrives or is answered; arrow holds the facing to match. GameRoot_017 calls Init first. On each
 * answer it then sets isMoveOK, calls RDColor or changes Three, which grows or shrinks the E and
 * the background that follows it. Level counts rounds up to 15, and going past that ends the game.
 */
using UnityEngine;
using UnityEngine.UI;
namespace sjjx_017
{

    public class E3_017 : MonoBehaviour
    {
        public Arrow arrow = Arrow.Up;
        public Transform bgTrans;
        private Image imgE;
        public Vector3 defultPos;
        public bool isMoveOK = true;
        private float moveSpeed = 150f;
        float x;
        float y;
        private int level=1;
        /// <summary>
        /// Values up to 15 also set surenum to 5 + level, so level 3 gives 8. A larger value resets
        /// level to 1 and calls GameOver on the parent's GameRoot_017.
        /// </summary>
        public int Level
        {
            get
            {
                return level;
            }
            set
            {
                if (value <= 15)
                {
                    level = value;
                    surenum = 5 + level;
                }
                else
                {
                    level = 1;
                    transform.parent.GetComponent<GameRoot_017>().GameOver();
                }
            }
        }
        private int three = 1;
        /// <summary>
        /// The setter tests the old value. A success raises it by one, so going from 3 to 4 or from
        /// 6 to 7 shrinks the E by 0.8. Setting 1 after a miss grows it by 1.2, and if the old
        /// value was a multiple of 3 both apply: 1.2 × 0.8 = 0.96.
        /// </summary>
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
                    FontSize(1.2f);
                }
                if (three%3==0)
                {
                    FontSize(0.8f);
                }

                // Keeps the E's scale between 0.01 and 3; the background takes the same scale.
                if (imgE.transform.localScale.x <= 0.01f)
                {
                    imgE.transform.localScale = new Vector2(0.01f, 0.01f);
                }
                else if (imgE.transform.localScale.x > 3)
                {
                    imgE.transform.localScale = new Vector2(3, 3);
                }
                bgTrans.localScale = imgE.transform.localScale;

                three = value;
            }
        }
        public int surenum = 5;

        /// <summary>
        /// Must run before RDColor, Three or FontSize, since it fetches the Image they color and
        /// scale.
        /// </summary>
        public void Init()
        {
            defultPos = transform.localPosition;
            imgE = transform.GetComponent<Image>();
            RDColor();
        }

        void Update()
        {
            MoveE3();
            bgTrans.position = transform.position;
        }
        public void MoveE3()
        {
            if (isMoveOK)
            {
                // A target is chosen only when isMoveOK is set, within x -800..800 and y -450..450
                // in local units.
                x = Random.Range(-800f, 800f);
                y = Random.Range(-450f, 450f);
                isMoveOK = false;
            }
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(x, y, transform.localPosition.z), moveSpeed * Time.deltaTime);
            // MoveTowards lands exactly on the target on its final step, so this equality is
            // reached and a new target and look follow.
            if (transform.localPosition.x == x && transform.localPosition.y == y)
            {
                isMoveOK = true;
                RDColor();
            }
        }
        public void RDColor()
        {
            // The int overload excludes 6, so the index is 0 to 5. Black comes from two of the six
            // indices and each other color from one.
            int colorIndex = Random.Range(0, 6);
            switch (colorIndex)
            {
                case 0:
                    imgE.color = Color.black;
                    break;
                case 1:
                    imgE.color = Color.black;
                    break;
                case 2:
                    imgE.color = Color.green;
                    break;
                case 3:
                    imgE.color = Color.blue;
                    break;
                case 4:
                    imgE.color = Color.red;
                    break;
                case 5:
                    imgE.color = Color.yellow;
                    break;
                default:
                    imgE.color = Color.black;
                    break;
            }
            int rd = Random.Range(1, 5);

            var x = transform.localRotation.x;
            var y = transform.localRotation.y;
            // Rotation is cleared first so each facing is set from zero: Up 90, Left 180, Down
            // 270, Right 0 degrees about z; rd is 1 to 4.
            transform.localEulerAngles = Vector3.zero;
            arrow = (Arrow)rd;

            switch ((Arrow)rd)
            {
                case Arrow.None:
                    print("没有这个方法");
                    break;
                case Arrow.Up:

                    transform.Rotate(new Vector3(x, y, 90));
                    break;
                case Arrow.Down:
                    transform.Rotate(new Vector3(x, y, 270));
                    break;
                case Arrow.Left:
                    transform.Rotate(new Vector3(x, y, 180));
                    break;
                case Arrow.Right:
                    transform.Rotate(new Vector3(x, y, 0));
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Multiplies the E's current scale by f and copies it to the background; only Three clamps
        /// the result.
        /// </summary>
        public void FontSize(float f)
        {
            imgE.transform.localScale = new Vector2(imgE.transform.localScale.x * f, imgE.transform.localScale.y * f);
            bgTrans.localScale = imgE.transform.localScale;
        }
    }
}
