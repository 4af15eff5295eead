/*
 * Button handlers for a rules panel: opening gobg pauses the game with Time.timeScale 0 and
 * closing it resumes at 1. Start applies the stored background volume to the main camera's
 * AudioSource, and BtnExit quits the application.
 */
using UnityEngine;

namespace GoldMiner
{
    public class BtnGuize_sjcj_001 : MonoBehaviour
    {
        public GameObject gobg;
        public void BtnCloseGuize()
        {
            gobg.SetActive(false);
            Time.timeScale = 1;
        }
        public void BtnGuize1()
        {
            gobg.SetActive(true);
            Time.timeScale = 0;
        }
        public void BtnExit()
        {
            Application.Quit();

        }
        // Use this for initialization
        public void Start()
        {
            Camera.main.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG", "0"));
        }
    }
}
