/*
 * Takes one direction answer for the item it sits on, then passes control along. While the clock
 * runs, Up, Left, Down and Right, from ETCInput buttons or arrow keys, stand for the names "0" to
 * "3". JudgeImage compares the choice with the name Game_Manager gave the item, adds a right or
 * wrong mark with its sound and score change, and destroys this component. OnDisable then moves
 * the component to the next sibling or, after the last one, starts a new stage through Image_Int.
 * It skips this when YesAdd shows that a page button caused the removal.
 */
using UnityEngine;
using UnityEngine.UI;
using FenviRenV2.Engine;

namespace sjjx_016
{
    public class Input_manager : MonoBehaviour
    {
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (GameController.instans.is_kai)
            {
                InputName();
            }
        }


        void InputName()
        {
            // Clearing YesAdd every frame makes a removal caused by an answer, rather than by a
            // page click, trigger the handoff in OnDisable.
            GameController.instans.YesAdd = false;
            if (ETCInput.GetButtonDown("Up") || Input.GetKeyDown(KeyCode.UpArrow))
            {
                JudgeImage("0");

                GameController.instans.FanYe.SetActive(true);
                // Returning after a match lets at most one answer through per frame.
                return;
            }

            if (ETCInput.GetButtonDown("Left") || Input.GetKeyDown(KeyCode.LeftArrow))
            {

                JudgeImage("1");

                GameController.instans.FanYe.SetActive(true);
                return;

            }
            if (ETCInput.GetButtonDown("Down") || Input.GetKeyDown(KeyCode.DownArrow))
            {

                JudgeImage("2");
                GameController.instans.FanYe.SetActive(true);
                return;

            }
            if (ETCInput.GetButtonDown("Right") || Input.GetKeyDown(KeyCode.RightArrow))
            {
                JudgeImage("3");
                GameController.instans.FanYe.SetActive(true);
            }
        }

        void JudgeImage(string name)
        {
            if (transform.name == name)
            {
                // The nested initializer sets properties on the new object's own transform: parent
                // first, then a zero local position, so the mark sits at the item's origin.
                GameObject right = new GameObject()
                {
                    transform =
                {
                    parent=transform,
                    localPosition =new Vector3(0,0,0)
                }
                };
                var _Image = right.AddComponent<Image>();
                _Image.sprite = GameController.instans.image1;
                right.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
                // A right answer gives +2 and a wrong one −1 below; both write the new total to
                // LastGameScore at once.
                GameController.instans.score += 2;
                GameController.instans.steps++;

                //局部成绩值写入数据库
                TreatManager.LastGameScore = GameController.instans.score;

                //根据ui作答的声音
                GameController.instans.AudioPlayer.clip = GameController.instans.audio[0];
                
            }
            else
            {


                GameObject wrong = new GameObject()
                {
                    transform =
                {
                    parent=transform,
                    localPosition =new Vector3(0,0,0)
                }
                };
                var _Image = wrong.AddComponent<Image>();
                _Image.sprite = GameController.instans.image2;
                wrong.transform.localScale = new Vector3(1.5f, 1.5f, 1f);

                //根据ui作答的声音
                GameController.instans.AudioPlayer.clip = GameController.instans.audio[1];
                GameController.instans.score -= 1;

                //局部成绩值写入数据库
                TreatManager.LastGameScore = GameController.instans.score;
            }

            if (GameController.instans.AudioPlayer != null)
            {
                GameController.instans.AudioPlayer.Play();
            }

            // Destroy takes effect at the end of the frame, and OnDisable below then runs.
            Destroy(GetComponent<Input_manager>());
        }

        private void OnDisable()
        {
            if (!GameController.instans.YesAdd)
            {
                // The next item is the next sibling under the same parent, not the next entry in
                // gameObjects.
                if (transform.GetSiblingIndex() < transform.parent.childCount - 1)
                {
                    transform.parent.GetChild(transform.GetSiblingIndex() + 1).gameObject.AddComponent<Input_manager>();
                }
                else
                {
                    GameController.instans.is_ins = true;
                    GameController.instans.Image_Int();

                }
            }
        }
    }
}
