/*
 * Shows and hides the game's panels by switching their GameObjects on and off, and writes scores
 * into their Text fields. The menu state and the game manager call these methods as the game moves
 * between menu, play and game over.
 */
using UnityEngine;
using UnityEngine.UI;

namespace tss_004
{
    /// <summary>The game's panels: menu, score bar, restart button and game-over panel.</summary>
    public class View_ : MonoBehaviour
    {
        public GameObject menuUI;
        public GameObject gameUI;
        public GameObject restartButton;
        public GameObject gameOverUI;
        public Text score;
        public Text highScore;
        public Text gameOverScore;

        public void ShowMenu()
        {
            menuUI.SetActive(true);
        }

        public void HideMenu()
        {
            menuUI.SetActive(false);
        }

        /// <summary>
        /// The defaults of 0 let a caller open the score bar at the start of a game, before any
        /// score exists; both texts are always refreshed.
        /// </summary>
        public void ShowGameUI(int score = 0, int highScore = 0)
        {
            gameUI.SetActive(true);
            UpdateGameUI(score, highScore);
        }

        public void HideGameUI()
        {
            gameUI.SetActive(false);
        }

        public void UpdateGameUI(int score, int highScore)
        {
            // The this. prefix reaches the Text fields, since the parameters of the same names
            // hide them.
            this.score.text = score.ToString();
            this.highScore.text = highScore.ToString();
        }

        public void ShowRestartButton()
        {
            restartButton.SetActive(true);
        }

        public void ShowGameOverUI(int score = 0)
        {
            gameOverUI.SetActive(true);
            gameOverScore.text = score.ToString();
        }

        public void HideGameOverUI()
        {
            gameOverUI.SetActive(false);
        }
    }
}
