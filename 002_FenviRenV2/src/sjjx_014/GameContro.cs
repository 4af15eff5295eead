/*
 * Awake publishes the object through the static instance so other scripts can read the chosen
 * Model. Start sets its AudioSource volume from the stored Sound_Sound setting.
 */
using UnityEngine;
using DG.Tweening;

namespace sjjx_014
{
    public class GameContro : MonoBehaviour
    {
        public enum Model
        {
            Null,
            Easy,
            Difficulty
        }
        public static GameContro instance;
        public GameObject Image_par;
        public Model model;
        // Use this for initialization
        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
        }
    }
}
