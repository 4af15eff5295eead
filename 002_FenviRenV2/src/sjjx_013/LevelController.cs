/*
 * Loads the in-game UI frame under main, switches on its panels and sets the background music
 * volume from a stored setting. When a level is picked, it shows that level, resets the player and
 * hands it that level's goal, then shows the touch controls and UI. AudioManager is created on
 * first use and shared, and plays one-shot effects for the sjjx_013 scripts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace sjjx_013
{
    /// <summary>
    /// 音效播放
    /// </summary>
    public class AudioManager
    {
        private static AudioManager instance;
        public static AudioManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AudioManager();
                }
                return instance;
            }
        }
        /// <summary>
        /// Plays the clip at the main camera's position, at a volume parsed from the stored
        /// "Sound_Sound" setting. float.Parse throws if that text is not a number, and a scene with
        /// no main camera fails here.
        /// </summary>
        public void PlayAudioEffect(AudioClip ac)
        {
            AudioSource.PlayClipAtPoint(ac, Camera.main.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
        }

    }

    public class LevelController : MonoBehaviour
    {
        public static LevelController instance;

        public GameObject main;
        public GameObject[] levelArray;
        private int level;
        public GameObject camObject;
        public GameObject ChoseImg;
        public GameObject EtcInput;

        public System.Collections.Generic.List<GameObject> endList;

        public UIFrameEventAction ui;
        void Awake()
        {
            ui = UIFrameEventAction.Load(main.transform);
            ui.EnableTipsPanel = true;
            ui.EnableTimeText = true;
            ui.EnableRankPanel = true;
            ui.EnableScoreText = true;
            ui.EnableGuanKaText = true;
            ui.EnableCloseBtn = true;

            instance = this;
        }
        private void Start()
        {
            // The main camera must carry an AudioSource, and the same stored-number rule applies
            // as for effects.
            Camera.main.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG", "0"));
            EtcInput.SetActive(false);

        }
        public void LevelChose(int num)
        {
            // num indexes both levelArray and endList, so the two must be in matching order.
            // ChoseNext resets the player's time, steps and position before the goal is assigned.
            levelArray[num].SetActive(true);
            ChoseImg.SetActive(false);
            camObject.SetActive(false);
            PlayerController.instance.ChoseNext();
            PlayerController.instance.endPoint = endList[num];
            EtcInput.SetActive(true);
            ui.gameObject.SetActive(true);
        }
    }
}
