using FenviRenV2.Engine;
using UnityEngine;

namespace tss_004
{
    /// <summary>
    /// Spawns the pieces while the game runs: each piece is red or blue (index 0 or 1) at random and
    /// appears at the top of the grid. When a piece lands, the score is shown and kept as the game's
    /// score; a piece landing in the top rows ends the game.
    /// </summary>
    public class GameManager_ : MonoBehaviour
    {
        public static GameManager_ instance;

        public Shape_[] shapes;
        public TreatManager.AdjuectData checkData;

        private bool isPause = true;
        private Shape_ currentShape;
        private Ctrl_ ctrl;

        private void Awake()
        {
            instance = this;
            ctrl = GetComponent<Ctrl_>();
            checkData = TreatManager.AdjustSetting("simultaneousvisioncheck");
        }

        private void Start()
        {
            FilePath.IsPLAY = true;
            TreatManager.LastGameScore = 0;
        }

        private void Update()
        {
            if (isPause) return;
            if (currentShape == null) SpawnShape();
        }

        public void StartGame()
        {
            isPause = false;
            if (currentShape != null) currentShape.Resume();
        }

        public void PauseGame()
        {
            isPause = true;
            if (currentShape != null) currentShape.Pause();
        }

        private void SpawnShape()
        {
            int index = Random.Range(0, shapes.Length);
            int colorIndex = Random.Range(0, 2);
            Color color = colorIndex == 0 ? Color_elus_tss.Instance.color_Red : Color_elus_tss.Instance.color_Blue;
            currentShape = Instantiate(shapes[index], new Vector3(Model_.MAX_COLUMNS / 2 - 1, Model_.NORMAL_ROWS, 0), Quaternion.identity);
            currentShape.index = colorIndex;
            currentShape.Init(color, ctrl, this);
            currentShape.IsMove = true;
        }

        /// <summary>Called by a piece once it has landed.</summary>
        public void FallDown()
        {
            currentShape = null;
            TreatManager.LastGameScore = ctrl.model.Score;
            ctrl.view.UpdateGameUI(ctrl.model.Score, ctrl.model.HighScore);
            if (ctrl.model.IsGameOver())
            {
                PauseGame();
                ctrl.view.ShowGameOverUI(ctrl.model.Score);
            }
        }
    }
}
