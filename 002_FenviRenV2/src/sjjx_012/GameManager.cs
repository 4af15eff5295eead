using UnityEngine;

namespace sjjx_012
{
    /// <summary>
    /// The board: sweets[x, y] holds the sweet of column x, row y, or null where it was cleared.
    /// A sweet cleared by a row, column or colour clear runs its own Clear, so special sweets chain.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public GameSweet[,] sweets;

        public void Remove(GameSweet sweet)
        {
            if (sweets[sweet.X, sweet.Y] == sweet)
            {
                sweets[sweet.X, sweet.Y] = null;
            }
        }

        public void ClearRow(int row)
        {
            for (int x = 0; x < sweets.GetLength(0); x++)
            {
                ClearSweet(x, row);
            }
        }

        public void ClearColumn(int column)
        {
            for (int y = 0; y < sweets.GetLength(1); y++)
            {
                ClearSweet(column, y);
            }
        }

        public void ClearColor(ColorSweet.ColorType color)
        {
            for (int x = 0; x < sweets.GetLength(0); x++)
            {
                for (int y = 0; y < sweets.GetLength(1); y++)
                {
                    GameSweet sweet = sweets[x, y];
                    if (sweet != null && sweet.ColoredComponent != null && sweet.ColoredComponent.Color == color)
                    {
                        ClearSweet(x, y);
                    }
                }
            }
        }

        void ClearSweet(int x, int y)
        {
            GameSweet sweet = sweets[x, y];
            if (sweet != null && sweet.ClearedComponent != null)
            {
                sweet.ClearedComponent.Clear();
            }
        }
    }
}
