/*
 * Flips a card: a click, only while NumManager.Instance.b is true, plays the turn clip, adds the
 * card to gc.golist and counts the turn, then clears that flag and resets isTurnTimer. Setting
 * isBack from outside plays the back clip on the next Update and makes the card clickable again.
 */
using UnityEngine;

namespace sjjx_002 {
    public class TurnAnim : MonoBehaviour {
        GameController gc;
        Animation anim;
        public bool isTurn = true;
        public bool isBack;
        // Use this for initialization
        void Start() {
            gc = GameObject.Find("GameController").GetComponent<GameController>();
            anim = GetComponent<Animation>();
        }

        // Update is called once per frame
        void Update() {
            CardBack();
        }
        void OnMouseDown() {
            if (NumManager.Instance.b) {
                CardTurn();
                NumManager.Instance.b = false;
                NumManager.Instance.isTurnTimer = 0f;
            }
        }
        void CardTurn() {
            // isTurn stops a face-up card from being added twice.
            if (isTurn) {
                gc.golist.Add(gameObject);
                NumManager.Instance.turnTimers++;
                anim.clip = anim.GetClip("turn");
                anim.Play();
                isTurn = false;
            }
        }
        void CardBack() {
            if (isBack) {
                anim.clip = anim.GetClip("back");
                anim.Play();
                isTurn = true;
                isBack = false;
            }

        }
    }

}
