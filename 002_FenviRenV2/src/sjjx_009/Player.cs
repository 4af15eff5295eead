/*
 * Moves the rod sideways and casts the hook. While isPlayerMove is set, Update follows the mouse
 * or joystick. Attack starts a cast on left click or joystick button 0 by freezing movement and
 * enabling the hook's collider. While movement is frozen, the hook is driven every frame.
 * FishgordTrigger sets isPlayerMove back to true when the hook returns.
 */
using UnityEngine;


namespace sjjx_009
{
    public class Player : MonoBehaviour
    {
        private float moveSpeed = 20;
        /// <summary>
        /// Init puts the player here, and Main.StartGame then replaces it with the scene's recorded
        /// position.
        /// </summary>
        private Vector3 playerPos = new Vector3(0, 640, 0);
        public bool isPlayerMove = true;
        public FishgordTrigger fishgord;
        private bool isdirDown = true;
        private float stick_move_speed = 400;    //不受时间影响的摇杆的移动速度

        public void Init()
        {
            fishgord.Init();
            transform.localPosition = playerPos;
        }
        /// <summary>
        /// 更新鱼钩位置
        /// </summary>
        public void Update()
        {

            if (isPlayerMove)
            {
                PlayerMove();
            }
            Attack();
        }

        /// <summary>
        /// 攻击
        /// </summary>
        private void Attack()
        {
            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Joystick1Button0))
            {
                Main.ins.audioSvc.PlayAudio(Constans.ClipFishing);
                isPlayerMove = false;
                fishgord.GetComponent<BoxCollider>().enabled = true;
            }
            // This also runs on the cast frame, so the hook starts moving at once.
            if (isPlayerMove == false)
            {
                fishgord.FishGordMove();
            }
        }

        private void LockPlayerPos(float x)
        {
            float h = Input.GetAxis("Mouse X");
            transform.Translate(new Vector3(h * moveSpeed, 0, 0));
            if (transform.localPosition.x <= -x)
            {
                transform.localPosition = new Vector3(-x, transform.localPosition.y, transform.localPosition.z);
            }
            else if (transform.localPosition.x >= x)
            {
                transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
            }
        }

        /// <summary>
        /// 更新鱼钩位置
        /// </summary>
        public void PlayerMove()
        {
            float XPos;

            if (JoystickWatcher.IsUseJoySticks)
            {
                XPos = 0;
                // When both axes are non-zero, HValue wins since it is checked second; for
                // example, HValue 0.5 at 0.02 s per frame moves 0.5 × 400 × 0.02 = 4 units.
                if (JoystickWatcher.XValue != 0)
                {
                    XPos = JoystickWatcher.XValue * stick_move_speed * Time.deltaTime;
                }
                if (JoystickWatcher.HValue != 0)
                {
                    XPos = JoystickWatcher.HValue * stick_move_speed * Time.deltaTime;

                }
                transform.position = new Vector3 (transform.position.x+XPos, transform.position.y, transform.position.z);
            }
            else
            {
                Vector3 mousePosition = Input.mousePosition;
                // Copies the cursor's screen x in pixels straight into world x, so the rod follows
                // the cursor only where one world unit equals one screen pixel.
                transform.position = new Vector3(mousePosition.x, transform.position.y, transform.position.z);
            }
        }
    }
}
