using UnityEngine;

namespace sjjx_012
{
    /// <summary>
    /// A sweet at column X, row Y of the game manager's grid.
    /// </summary>
    public class GameSweet : MonoBehaviour
    {
        public int X;
        public int Y;
        public GameManager gameManager;
        public ColorSweet ColoredComponent;
        public ClearedSweet ClearedComponent;
    }
}
