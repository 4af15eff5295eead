/*
 * Sets a collectible's value and speed from its type. Assigning GetItemgo stores the type, picks
 * gold and speed, then drops the item at a random local spot with x in -6.5..6.5 and y in -4..0.
 * Writing the itemgo field directly skips both steps.
 */
using UnityEngine;

namespace GoldMiner
{
    public class Item : MonoBehaviour
    {
        public int gold;
        public float speed;
        float runspeed = 100f;
        public Itemgo itemgo;
        public Itemgo GetItemgo
        {
            get { return itemgo; }
            set
            {
                itemgo = value;
                SetItemGo(value);
                Init();
            }
        }

        public void Init()
        {
            transform.localPosition = new Vector2(Random.Range(-6.5f, 6.5f), Random.Range(0f, -4f));
        }

        private void SetItemGo(Itemgo itemgo)
        {
            switch (itemgo)
            {
                case Itemgo.Rock:
                    // Integer Random.Range excludes its max, so Rock gets 10 to 30, Gold1 30 to 50
                    // and Gold2 50 to 130.
                    gold = Random.Range(10, 31);
                    speed = 10f;
                    break;
                case Itemgo.Gold1:
                    gold = Random.Range(30, 51);
					speed = runspeed;
					break;
                case Itemgo.Gold2:
                    gold = Random.Range(50, 131);
					speed = 50f;
					break;
                case Itemgo.Gold3:
                    gold = 300;
                    speed = 20f;
                    break;
                case Itemgo.Mouse:
                    gold = -1000;
					speed = runspeed;
					break;
                case Itemgo.Diamond:
                    gold = 500;
					speed = runspeed;
					break;
                case Itemgo.Boom:
                    gold = 0;
                    speed = runspeed;
                    break;
                // None leaves gold and speed at their previous values.
                case Itemgo.None:
                    break;
            }
        }
    }
}
