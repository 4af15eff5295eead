using UnityEngine;

namespace tss_004
{
    /// <summary>
    /// The grid of placed blocks: a cell is free when no block holds it. The rows from NORMAL_ROWS up
    /// are where pieces appear; a block placed there ends the game.
    /// </summary>
    public class Model_ : MonoBehaviour
    {
        public const int NORMAL_ROWS = 20;
        public const int MAX_ROWS = 23;
        public const int MAX_COLUMNS = 10;

        private Transform[,] map = new Transform[MAX_COLUMNS, MAX_ROWS];

        private int score;
        private int highScore;
        public int Score { get { return score; } }
        public int HighScore { get { return highScore; } }

        private void Awake()
        {
            highScore = PlayerPrefs.GetInt("HighScore_tss_004", 0);
        }

        /// <summary>True when every block of the piece lies inside the grid on a free cell.</summary>
        public bool IsValidMapPosition(Transform t)
        {
            foreach (Transform child in t)
            {
                if (child.tag != "Block") continue;
                Vector2 pos = child.position.Round();
                if (!IsInsideMap(pos)) return false;
                if (map[(int)pos.x, (int)pos.y] != null) return false;
            }
            return true;
        }

        private bool IsInsideMap(Vector2 pos)
        {
            return pos.x >= 0 && pos.x < MAX_COLUMNS && pos.y >= 0 && pos.y < MAX_ROWS;
        }

        /// <summary>Puts the piece's blocks in the grid and clears the full rows; true when a row was cleared.</summary>
        public bool PlaceShape(Transform t)
        {
            foreach (Transform child in t)
            {
                if (child.tag != "Block") continue;
                Vector2 pos = child.position.Round();
                map[(int)pos.x, (int)pos.y] = child;
            }
            int cleared = 0;
            for (int y = 0; y < MAX_ROWS; y++)
            {
                if (!IsRowFull(y)) continue;
                DeleteRow(y);
                MoveDownRowsAbove(y + 1);
                cleared++;
                y--;
            }
            if (cleared > 0)
            {
                score += cleared * 100;
                if (score > highScore)
                {
                    highScore = score;
                    PlayerPrefs.SetInt("HighScore_tss_004", highScore);
                }
            }
            return cleared > 0;
        }

        private bool IsRowFull(int y)
        {
            for (int x = 0; x < MAX_COLUMNS; x++)
            {
                if (map[x, y] == null) return false;
            }
            return true;
        }

        private void DeleteRow(int y)
        {
            for (int x = 0; x < MAX_COLUMNS; x++)
            {
                Destroy(map[x, y].gameObject);
                map[x, y] = null;
            }
        }

        private void MoveDownRowsAbove(int row)
        {
            for (int y = row; y < MAX_ROWS; y++)
            {
                for (int x = 0; x < MAX_COLUMNS; x++)
                {
                    if (map[x, y] == null) continue;
                    map[x, y - 1] = map[x, y];
                    map[x, y] = null;
                    map[x, y - 1].position += new Vector3(0, -1, 0);
                }
            }
        }

        /// <summary>True once a placed block lies in the rows where pieces appear.</summary>
        public bool IsGameOver()
        {
            for (int y = NORMAL_ROWS; y < MAX_ROWS; y++)
            {
                for (int x = 0; x < MAX_COLUMNS; x++)
                {
                    if (map[x, y] != null) return true;
                }
            }
            return false;
        }

        /// <summary>Empties the grid and the score; the high score stays.</summary>
        public void Restart()
        {
            foreach (Transform block in map)
            {
                if (block != null) Destroy(block.gameObject);
            }
            map = new Transform[MAX_COLUMNS, MAX_ROWS];
            score = 0;
        }
    }
}
