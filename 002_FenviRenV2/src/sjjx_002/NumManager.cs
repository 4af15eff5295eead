using UnityEngine;

namespace sjjx_002 {
    /// <summary>
    /// The click gate of the card game: a card turns only while b is set. b is set again once the
    /// last turn has played (TURN_SECONDS after the click) and fewer than two cards are open.
    /// </summary>
    public class NumManager : MonoBehaviour {
        public static NumManager Instance;
        public bool b = true;
        public float isTurnTimer;
        public int turnTimers;
        public const float TURN_SECONDS = 0.5f;

        void Awake() {
            Instance = this;
        }

        void Update() {
            isTurnTimer += Time.deltaTime;
            if (!b && turnTimers < 2 && isTurnTimer >= TURN_SECONDS) {
                b = true;
            }
        }
    }
}
