/*
 * Controls the round: a 180-second clock, ten lives, the score, and the stereo offset drawn by
 * material m1. The player drowns when this object's trigger holds it while it is parented to
 * "main", is carried into walls by leaves, or scores at goals. These events call TimesSub or
 * ScoreSum, which raise or lower the offset. m1 is rewritten on each fixed step, and isOver, set
 * when time or lives run out, stops the clock and player input.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using FenviRenV2.Engine;


namespace lts_006
{
    public class WaterCon : MonoBehaviour
    {
        public bool isRegulation = true;
        int time = 180;
        public static WaterCon instance;
        /// <summary>
        /// Base water speed, set to 2.2 in Awake and Start; leaf spawners scale it.
        /// </summary>
        public float speed = 0;
        public Material m1;



        public AudioClip correctClip;
        public AudioClip winClip;
        public AudioClip dieClip;
        public AudioClip loseClip;
        public AudioClip buttonClip;

        public GameObject player;
        public Transform point;
        public Text distance;
        float timer = 0;
        int score = 0;
        public int scoreValue = 0;

        int times = 10;
        public string userName;
        public int userScore;
        public bool isOver;
        public UIFrameEventAction ui;

        /// <summary>
        /// Per-eye horizontal disparity written to m1, with the two eyes shifted in opposite
        /// directions.
        /// </summary>
        float offset;
        TreatManager.AdjuectData adjuectData;

        void Awake()
        {
            instance = this;
            times = 10;
            speed = 2.2f;
            ui = UIFrameEventAction.Load(transform.parent);
            ui.SetAllEnables(true);
            ui.EnableArrowPad = false;
            ui.EnableFusionPad = false;
        }
        void Start()
        {
            speed = 2.2f;
            isOver = false;
            GameObject playerClone = Instantiate(player, point.position, Quaternion.identity);
            playerClone.transform.SetParent(GameObject.Find("main").transform);
            Camera.main.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG", "0"));
            TreatManager.LastGameScore = 0;
            ui.SetGuanKaText(times.ToString(), TipsController.Text("生命") + "：");
            adjuectData = TreatManager.AdjustSetting("stereopsischeck");
            offset = adjuectData.disPix;
            m1.SetVector("_OffsetL", new Vector4(8, 0, offset, 0));
            m1.SetVector("_OffsetR", new Vector4(-8, 0, -offset, 0));

            // Total disparity is twice the per-eye offset; it is converted to degrees and shown in
            // distance.
            float deg = TreatManager.PixToDegInStero(offset*2, 16);
            distance.text = TreatManager.DegToStringInStero(deg);

        }
        void FixedUpdate()
        {
            if (isOver)
            {
                return;
            }
            timer += Time.deltaTime;
            // Time.deltaTime here is the fixed step. Once a second has built up, the clock drops
            // by one and any excess is discarded, so 1.02 seconds counts as one.
            if (timer >= 1)
            {
                timer = 0;
                time--;
                ui.SetTimeText(time.ToString());
            }
            ui.SetScoreText(score.ToString());
            // Reaching 0 opens the game-over panel and sets isOver, so this method returns early
            // from then on.
            if (time <= 0)
            {
                userName = "userName";
                userScore = score;
                ui.OpenGameoverPanel();
                isOver = true;
            }
            // Rewriting every fixed step makes changes from TimesSub and ScoreSum show on m1.
            m1.SetVector("_OffsetL", new Vector4(8, 0, offset, 0));
            m1.SetVector("_OffsetR", new Vector4(-8, 0, -offset, 0));
        }
        private void OnTriggerStay(Collider col)
        {
            // Only a player still parented to "main" drowns; one standing on a leaf is parented to
            // that leaf by LotusInfo and is skipped.
            if (col.gameObject.tag == "Player" && col.transform.parent == GameObject.Find("main").transform)
            {
                Destroy(col.gameObject);
                // At zero lives TimesSub ends the game, but the die sound still plays and a new
                // player is spawned.
                TimesSub();
                PlayAudio(dieClip);
                GameObject playerClone = Instantiate(player, point.position, Quaternion.identity);
                playerClone.transform.SetParent(GameObject.Find("main").transform);
            }
        }

        public void PlayAudio(AudioClip audioClip)
        {
            AudioSource.PlayClipAtPoint(audioClip, Camera.main.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
        }
        /// <summary>
        /// Losing a life also breaks the success streak and widens disparity by one step, making
        /// depth easier to see. The last life ends the game, whether drowned or carried into a wall.
        /// </summary>
        public void TimesSub()
        {
            scoreValue = 0;

            // Each lost life adds one stereopsis step to offset, with no upper limit here.
            offset += GameParam.stereopsis;
            times--;

            float deg = TreatManager.PixToDegInStero(offset*2, 16);
            distance.text = TreatManager.DegToStringInStero(deg);
            ui.SetGuanKaText(times.ToString(), TipsController.Text("生命") + "：");
            if (times <= 0)
            {
                userName = "userName";
                userScore = score;
                ui.OpenGameoverPanel();
                PlayAudio(loseClip);
                isOver = true;
            }
        }
        /// <summary>
        /// A success plays the correct clip, adds 10 points and extends the streak. Every third
        /// success in a row lowers offset by one step, but only if the result stays above 8.5. With
        /// offset 10 and a step of 1, it goes to 9 and then stays there, since 8 is not above 8.5.
        /// </summary>
        public void ScoreSum()
        {
            PlayAudio(correctClip);
            scoreValue++;
            score += 10;

            TreatManager.LastGameScore = score;
            if (scoreValue >= 3)
            {
                if (offset - GameParam.stereopsis > 8.5)
                {
                    offset -= GameParam.stereopsis;
                }
                scoreValue = 0;
            }

            float deg = TreatManager.PixToDegInStero(offset*2, 16);
            distance.text = TreatManager.DegToStringInStero(deg);
            
        }
        public void PlayClip(AudioClip clip)
        {
            AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
        }
    }
}
