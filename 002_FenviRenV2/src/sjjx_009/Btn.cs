/*
 * Button handlers for rounds. Start and next both clear earlier spawning and timers and restart
 * play through Main. They spawn a fish every 1.2 seconds after 0.5 seconds and call GameOver after
 * Constans.GameTimerStart seconds. Start zeroes the score, while next keeps it and raises the
 * level.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

namespace sjjx_009
{
    public class Btn : MonoBehaviour
    {
        public FishgordTrigger fishgordTrigger;
        public void OnClickBtnStart()
        {
            // Clears a won round's spawner and timer so they do not stack up.
            CancelInvoke();
            StopAllCoroutines();
            Main.ins.StartGame();
            FishgordTrigger.ins.score = 0;
            FishgordTrigger.ins.ScoreText.text = "0";
            // The string must match the private BornFish method name below.
            InvokeRepeating("BornFish", 0.5f, 1.2f);
            StartCoroutine(IECancelInvoke(Constans.GameTimerStart));
        }


        public void BtnReset()
        {
            SceneManager.LoadScene(0        );
        }
        private void BornFish()
        {
            Main.ins.bornPrefab.BornFish();
        }

        IEnumerator IECancelInvoke(float f)
        {
            yield return new WaitForSeconds(f);
            Main.ins.GameOver();
        }

        public void BtnNext()
        {
            CancelInvoke();
            StopAllCoroutines();
            Main.ins.StartGame();
            InvokeRepeating("BornFish", 0.5f, 1.2f);
            StartCoroutine(IECancelInvoke(Constans.GameTimerStart));
            // Level must rise before the goal text, since its setter refills sum; for example,
            // score 3 with Level going from 0 to 1 gives sum 4 and shows 7.
            Main.ins.answer.Level++;
            fishgordTrigger.GoalText.text = (fishgordTrigger.score + Main.ins.answer.sum).ToString();
        }


        public void BtnClose()
        {
            Application.Quit();
        }
    }
}
