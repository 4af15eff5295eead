using UnityEngine;

namespace sjjx_012
{
    /// <summary>
    /// The clearing part of a sweet: Clear takes the sweet off the game manager's grid and destroys it.
    /// </summary>
    public class ClearedSweet : MonoBehaviour
    {
        public GameSweet sweet;

        public virtual void Clear()
        {
            sweet.gameManager.Remove(sweet);
            Destroy(gameObject);
        }
    }
}
