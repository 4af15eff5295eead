using System.Collections;
using UnityEngine;

namespace Games_sjjx_007
{
    /// <summary>
    /// A hole: every little while its mole pops up for upSeconds. Hitting it tells the manager
    /// (CatchCount_Up): Bed is a mole to hit, otherwise hitting it is a mistake. The first hit
    /// starts the clock (CatchCount_Up calls GO).
    /// </summary>
    public class Mole : MonoBehaviour
    {
        public bool Bed = true;
        public float upSeconds = 1.5f;
        public bool isUp;
        Mole_Manager manager;

        void Start()
        {
            manager = FindObjectOfType<Mole_Manager>();
            StartCoroutine(PopUp());
        }

        IEnumerator PopUp()
        {
            while (true)
            {
                Show(false);
                yield return new WaitForSeconds(Random.Range(0.5f, 3f));
                Show(true);
                yield return new WaitForSeconds(upSeconds);
            }
        }

        void Show(bool up)
        {
            isUp = up;
            GetComponent<SpriteRenderer>().enabled = up;
        }

        void OnMouseDown()
        {
            if (isUp && Time.timeScale > 0)
            {
                Show(false);
                manager.CatchCount_Up(Bed);
            }
        }
    }
}
