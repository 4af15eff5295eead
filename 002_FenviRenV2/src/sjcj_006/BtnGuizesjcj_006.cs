/*
 * Shows and hides the rules panel gobg, pausing the game with timeScale 0 while it is open and
 * restoring 1 on close.
 */
using UnityEngine;

namespace sjcj_006
{
    public class BtnGuizesjcj_006 : MonoBehaviour
    {

        public GameObject gobg;
        public void BtnCloseGuize()
        {
            gobg.SetActive(false);
            Time.timeScale = 1f;
        }

        public void BtnGuize1()
        {
            gobg.SetActive(true);
            Time.timeScale = 0f;
        }
    }
}
