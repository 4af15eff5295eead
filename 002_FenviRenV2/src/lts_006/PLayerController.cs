/*
 * Moves the player in 1.5-unit steps, one per press of a virtual-pad button or a W/A/S/D or arrow
 * key. Each step plays the move clip at the stored sound volume, and input is ignored once
 * WaterCon reports the game over.
 */
using UnityEngine;


namespace lts_006
{
    public class PLayerController : MonoBehaviour
    {
        public AudioClip moveClip;
        public static PLayerController instance;
        public void Awake()
        {
            instance = this;
        }
        void Start()
        {
            // Marks play as running through FilePath.IsPLAY.
            FilePath.IsPLAY = true;
        }

        // Update is called once per frame
        void Update()
        {
            if (WaterCon.instance.isOver)
            {
                return;
            }
            if (ETCInput.GetButtonDown("Up") || Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
            {
                AudioSource.PlayClipAtPoint(moveClip, Camera.main.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
                this.transform.Translate(0, 1.5f, 0);
            }
            // Bounds are checked before the step: down needs y of at least -1, left needs x of at
            // least -7.5, right needs x of at most 7.5. So from x = 7.5 a right press still
            // reaches 9, and up has no limit here.
            if ((ETCInput.GetButtonDown("Down") || (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))) && transform.position.y >= -1)//向下移动
            {
                AudioSource.PlayClipAtPoint(moveClip, Camera.main.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
                this.transform.Translate(0, -1.5f, 0);
            }
            if ((ETCInput.GetButtonDown("Left") || (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))) && transform.position.x >= -7.5f)//向左移动
            {
                AudioSource.PlayClipAtPoint(moveClip, Camera.main.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
                this.transform.Translate(-1.5f, 0, 0);
            }
            if ((ETCInput.GetButtonDown("Right") || (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))) && transform.position.x <= 7.5f)//向右移动
            {
                AudioSource.PlayClipAtPoint(moveClip, Camera.main.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
                this.transform.Translate(1.5f, 0, 0);
            }
        }
    }
}
