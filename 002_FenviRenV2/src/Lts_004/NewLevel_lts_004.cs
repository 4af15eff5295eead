/*
 * Runs an ordered-click round with a countdown, plus stereo offset materials. Each NumId shows one
 * child chosen by its id. When clicked in the order held in GameController.mouseIndex, a NumId
 * hides itself and reports a correct click; a wrong click only plays a sound. GameController
 * counts correct clicks and restarts the order at 0 after six. NewLevel_lts_004 keeps the score,
 * plays clips and ends the round when its 180-second timer runs out, setting isOver to block
 * clicks. ShaderData sets paired left/right offsets on materials and scales them. GameController,
 * NewLevel_lts_004 and ShaderData publish themselves through a static Instance set in Awake, which
 * the others read from Start onward.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using FenviRenV2.Engine;

namespace Lts_004
{
    public class GameController : MonoBehaviour
    {

        public static GameController Instance;
        public List<GameObject> gameList = new List<GameObject>();
        public List<int> randomList;
        public int mouseIndex = 0;
        public int listNums;
        int wrongNums;

        int correctTimes = 0;
        public int index = 0;
        int scoreAddNums = 0;
        int scoreSubNums = 0;

        public bool isRefresh = false;
        public int freshNum = 0;

        void Awake()
        {
            Instance = this;
            isRefresh = false;
            freshNum = 0;

        }
        void Start()
        {
            InitGame();
            // Music volume is the stored Sound_BG text parsed as a float, with "0" as the default;
            // float.Parse throws if that text is not a number.
            Camera.main.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG", "0"));
        }
        public void InitGame()
        {
            // Setting isRefresh makes every NumId rebuild its children on its next Update, once:
            // LateUpdate clears it after that frame's Updates.
            NewLevel_lts_004.Instance.isOver = false;
            freshNum = 0;
            isRefresh = true;
        }
        void LateUpdate()
        {
            isRefresh = false;
        }
        /// <summary>
        /// Draws values from 0 to 5 and keeps only new ones, so num must be at most 6 or the loop
        /// never ends; for num 3 a result could be 4, 0, 2.
        /// </summary>
        public List<int> CreateList(int num)
        {
            List<int> numList = new List<int>();
            int index = 0;
            while (index < num)
            {
                int n = Random.Range(0, 6);
                if (!numList.Contains(n))
                {
                    numList.Add(n);
                    index++;
                }
            }
            return numList;
        }
        /// <summary>
        /// Each correct click plays the correct clip and adds 1 point. On the sixth, the counter
        /// and mouseIndex return to 0 so the next sequence starts at id 0, and ScoreAdd(0) only
        /// refreshes the text; six correct clicks add 6 points.
        /// </summary>
        public void CorreteCallBack()
        {
            NewLevel_lts_004.Instance.LevelCorrect();
            correctTimes++;
            NewLevel_lts_004.Instance.ScoreAdd(1);
            if (correctTimes == 6)
            {
                correctTimes = 0;
                scoreAddNums++;
                mouseIndex = 0;
                // scoreAddNums counts completed sequences and wraps to 0 after the third.
                if (scoreAddNums == 3)
                {
                    scoreAddNums = 0;
                }
                NewLevel_lts_004.Instance.ScoreAdd(0);
            }
        }

        public void WrongCallBack()
        {
            Debug.Log("dacuole");
            NewLevel_lts_004.Instance.LevelWrong();
        }
    }
}

namespace Lts_004
{
    public class NewLevel_lts_004 : MonoBehaviour
    {
        public GameObject winImg;
        public Text userNameText;
        public Text userScoreText;
        int userScore;
        string userName;
        public static NewLevel_lts_004 Instance;
        public AudioClip correctClip;
        public AudioClip wrongClip;
        public AudioClip winClip;
        public AudioClip loseClip;
        public AudioClip btnClip;


        int score = 0;
        public bool isOver = false;
        bool isRegulation = true;
        public float timer = 180;
        public UIFrameEventAction ui;

        void Awake()
        {
            Instance = this;
            // The UI frame is loaded from the parent transform and its panels are switched before
            // anything else uses ui.
            ui = UIFrameEventAction.Load(transform.parent);
            ui.EnableTipsPanel = true;
            ui.EnableTimeText = true;
            ui.EnableRankPanel = true;
            ui.EnableScoreText = true;
            ui.EnableGuanKaText = false;
            ui.EnableCloseBtn = true;
            ui.EnableStopTips = true;
        }
        void Start()
        {
            ui.SetTimeText(System.Convert.ToInt32(timer).ToString());
            FilePath.IsPLAY = true;
            TreatManager.LastGameScore = 0;
        }

        void Update()
        {
            // Because of this early return, the game-over block below runs once, on the frame the
            // timer first drops to 0 or below.
            if (timer <= 0)
            {
                return;
            }
            timer -= Time.deltaTime;
            ui.SetScoreText(score.ToString());
            // Convert.ToInt32 rounds, so 179.6 seconds shows as 180.
            ui.SetTimeText(System.Convert.ToInt32(timer).ToString());
            if (timer <= 0)
            {
                userScore = score;
                userScoreText.text = userScore.ToString();
                userName = "UserName";
                userNameText.text = userName;
                PlayAudio(loseClip);
                ui.OpenGameoverPanel();
                isOver = true;
            }
        }
        public void PlayAudio(AudioClip ac)
        {
            // One-shot clip at the camera position, at the stored Sound_Sound volume with "0" as
            // the default.
            AudioSource.PlayClipAtPoint(ac, Camera.main.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
        }
        public void LevelCorrect()
        {
            PlayAudio(correctClip);
        }
        public void LevelWrong()
        {
            PlayAudio(wrongClip);
        }

        /// <summary>
        /// The win image shows for 1.8 seconds until WinFalse hides it.
        /// </summary>
        public void LevelWin()
        {
            PlayAudio(winClip);
            winImg.SetActive(true);
            StartCoroutine(WinFalse());
        }
        IEnumerator WinFalse()
        {
            yield return new WaitForSeconds(1.8f);
            winImg.SetActive(false);
        }
        public void ScoreAdd(int points = 0)
        {
            score += points;
            TreatManager.LastGameScore = score;
            ui.SetScoreText(score.ToString());
        }
        public void RegulationCon()
        {
            PlayAudio(btnClip);
            if (isRegulation)
            {
                isRegulation = false;
            }
            else
            {
                isRegulation = true;
            }
        }
    }
}

namespace Lts_004
{
    public class NumId : MonoBehaviour
    {
        public List<GameObject> childList;
        public int id;
        public int maxId;
        void Start()
        {
            InitGame();
        }
        void Update()
        {
            if (GameController.Instance.isRefresh)
            {
                InitGame();
            }
        }
        /// <summary>
        /// Appends every child to childList, hides them all, then shows the entry at index id. A
        /// later call appends the children again, so the list grows by the child count on each
        /// refresh. Index id still names the same child while id is below the child count; a larger
        /// id throws.
        /// </summary>
        void InitGame()
        {
            foreach (Transform item in transform)
            {
                childList.Add(item.gameObject);
                childList[childList.Count - 1].gameObject.SetActive(false);
            }
            childList[id].SetActive(true);
            NewLevel_lts_004.Instance.isOver = false;
        }
        /// <summary>
        /// Needs a collider on this object. With mouseIndex 2, clicking id 2 hides this object and
        /// moves mouseIndex to 3 before CorreteCallBack runs. Clicking id 4 only plays the wrong
        /// clip and leaves mouseIndex at 2.
        /// </summary>
        void OnMouseDown()
        {
            if (NewLevel_lts_004.Instance.isOver)
            {
                return;
            }
            if (id == GameController.Instance.mouseIndex)
            {
                gameObject.SetActive(false);
                GameController.Instance.mouseIndex++;
                GameController.Instance.CorreteCallBack();
            }
            else
            {
                GameController.Instance.WrongCallBack();
            }
        }
    }
}
namespace Lts_004
{
    public class ShaderData : MonoBehaviour
    {

        public static ShaderData Instance;

        public List<Material> shaderList = new List<Material>();
        public List<Material> oldShaderList = new List<Material>();
        public List<Vector4> shaderVecListL = new List<Vector4>();
        public List<Vector4> shaderVecListR = new List<Vector4>();

        public Text tex;
        float index = 0;
        public float jiancha;
        TreatManager.AdjuectData checkData;
        void Awake()
        {
            checkData = TreatManager.AdjustSetting("stereopsischeck");
            Instance = this;
        }
        void Start()
        {
            jiancha = TreatManager.MathDistance_PosToPix(checkData.disPix);
            // A converted distance of 0 falls back to 4.
            if (jiancha == 0)
            {
                jiancha = 4;
            }
            InitShaderJiancha();
        }

        /// <summary>
        /// Each old material gets opposite z offsets for the two eyes, starting at half of jiancha
        /// and dropping by 30 per material. With jiancha 4 the pairs are 2 and -2, then -28 and 28,
        /// then -58 and 58.
        /// </summary>
        void InitShaderJiancha()
        {
            float jc2 = jiancha / 2;
            for (int i = 0; i < oldShaderList.Count; i++)
            {
                oldShaderList[i].SetVector("_OffsetL", new Vector4(0, 0, jc2, 0));
                oldShaderList[i].SetVector("_OffsetR", new Vector4(0, 0, -jc2, 0));
                jc2 -= 30;
            }
            InitShader();
        }
        /// <summary>
        /// Copies each old material's offsets into the shaderList material at the same index, so
        /// shaderList needs at least as many entries as oldShaderList.
        /// </summary>
        void InitShader()
        {
            shaderVecListL.Clear();
            shaderVecListR.Clear();
            for (int i = 0; i < oldShaderList.Count; i++)
            {
                shaderVecListL.Add(oldShaderList[i].GetVector("_OffsetL"));
                shaderVecListR.Add(oldShaderList[i].GetVector("_OffsetR"));

                shaderList[i].SetVector("_OffsetL", shaderVecListL[i]);
                shaderList[i].SetVector("_OffsetR", shaderVecListR[i]);
            }
        }

        /// <summary>
        /// shrink multiplies both z offsets of every material by 0.95 and the other branch divides
        /// by 0.95, so one call of each restores the value: 2 becomes 1.9, then 2 again, up to
        /// float rounding.
        /// </summary>
        public void ShaderUp(bool shrink = true)
        {
            if (shrink)
            {
                for (int i = 0; i < shaderList.Count; i++)
                {
                    shaderList[i].SetVector("_OffsetL", new Vector4(shaderList[i].GetVector("_OffsetL").x, shaderList[i].GetVector("_OffsetL").y, shaderList[i].GetVector("_OffsetL").z * 0.95f, shaderList[i].GetVector("_OffsetL").w));
                    shaderList[i].SetVector("_OffsetR", new Vector4(shaderList[i].GetVector("_OffsetR").x, shaderList[i].GetVector("_OffsetR").y, shaderList[i].GetVector("_OffsetR").z * 0.95f, shaderList[i].GetVector("_OffsetR").w));
                }
            }
            else
            {
                for (int i = 0; i < shaderList.Count; i++)
                {
                    shaderList[i].SetVector("_OffsetL", new Vector4(shaderList[i].GetVector("_OffsetL").x, shaderList[i].GetVector("_OffsetL").y, shaderList[i].GetVector("_OffsetL").z / 0.95f, shaderList[i].GetVector("_OffsetL").w));
                    shaderList[i].SetVector("_OffsetR", new Vector4(shaderList[i].GetVector("_OffsetR").x, shaderList[i].GetVector("_OffsetR").y, shaderList[i].GetVector("_OffsetR").z / 0.95f, shaderList[i].GetVector("_OffsetR").w));
                }
            }
        }

        void Update()
        {
            // Reads the first material each frame, so shaderList must not be empty.
            tex.text = "左距离:" + shaderList[0].GetVector("_OffsetL").z + "    右距离:" + shaderList[0].GetVector("_OffsetR").z;
        }
    }
}
