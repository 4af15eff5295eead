using UnityEngine;

namespace PinyinEggs
{
    /// <summary>The spawner of the eggs; isProps lets it put props among them.</summary>
    public class BornPrefabs : MonoBehaviour
    {
        public bool isProps;
    }
}
