/*
 * Drives one falling block piece. While IsMove is set and the piece is not paused, Update adds
 * frame time, drops the piece one unit every stepTime seconds and then reads input to shift,
 * rotate or speed it up. Every move is applied first and undone if the model rejects the new
 * transform, so the piece only rests in positions the model accepts. When a drop is rejected the
 * piece pauses itself, is placed into the model, plays a line-clear sound if PlaceShape returns
 * true, and reports to the game manager through FallDown. Init must run before the piece moves,
 * because Fall and the input handlers use the ctrl and gameManager it stores.
 */
using UnityEngine;

namespace tss_004
{
    public class Shape_ : MonoBehaviour
    {

        /// <summary>
        /// Set from outside; until it is true, Update returns at once and the piece neither falls
        /// nor reacts to input.
        /// </summary>
        public bool IsMove;              // 方块是否在移动的标志

        /// <summary>
        /// Seconds per one-unit drop. The speed-up input divides it by multiple, so 0.8 / 15 gives
        /// a drop about every 0.053 seconds. Each further speed-up divides it again, and nothing
        /// here restores it.
        /// </summary>
        private float stepTime = 0.8f;    // 每隔 time 时间下落一格
        private int multiple=15;//加速倍数
        private Transform pivot;         // 缓存自身轴心坐标
        private Ctrl_ ctrl;              // 控制器
        private GameManager_ gameManager; // 游戏管理器
        private bool isPause;            // 方块是否处于暂停状态
        private bool isSpeedup;          // 方块是否处于加速状态
        private float timer;             // 方块下降计时器
        /// <summary>
        /// Chooses the tint in Start: 0 gives red, 1 gives blue, and any other value leaves the
        /// child colors as they are.
        /// </summary>
        public int index;

        SpriteRenderer render;

        void Awake()
        {
            pivot = transform.Find("Pivot");
            // The stick is read at most once per 0.1 seconds. move_time_curr builds up toward this
            // value in InputControl.
            move_time = 0.1f;
            move_time_curr = 0;
        }

        float move_time;//挪动事件
        float move_time_curr;
        /// <summary>
        /// Tints every child that has a SpriteRenderer. The red piece takes the checkData alpha
        /// when the left eye is set as dominant or suppressed, and full opacity otherwise; the blue
        /// piece follows the same rule for the right eye. When Init is called right after
        /// instantiation, these colors replace the ones Init set, because Start runs later.
        /// </summary>
        void Start()
        {
            foreach (Transform item in transform)
            {
                render = item.gameObject.GetComponent<SpriteRenderer>();
                if (render != null)
                {
                    if (index == 0)
                    {
                        if (GameManager_.instance.checkData.mainEye == "左眼为主导眼" || GameManager_.instance.checkData.mainEye == "左眼被抑制")
                        {
                            render.color = new Color(Color_elus_tss.Instance.color_Red.r, Color_elus_tss.Instance.color_Red.g, Color_elus_tss.Instance.color_Red.b, GameManager_.instance.checkData.Alpha);
                        }
                        else
                        {
                            render.color = new Color(Color_elus_tss.Instance.color_Red.r, Color_elus_tss.Instance.color_Red.g, Color_elus_tss.Instance.color_Red.b, 1);

                        }


                    }
                    else if (index == 1)
                    {
                        if (GameManager_.instance.checkData.mainEye == "右眼为主导眼" || GameManager_.instance.checkData.mainEye == "右眼被抑制")
                        {
                            render.color = new Color(Color_elus_tss.Instance.color_Blue.r, Color_elus_tss.Instance.color_Blue.g, Color_elus_tss.Instance.color_Blue.b, GameManager_.instance.checkData.Alpha);
                        }
                        else
                        {
                            render.color = new Color(Color_elus_tss.Instance.color_Blue.r, Color_elus_tss.Instance.color_Blue.g, Color_elus_tss.Instance.color_Blue.b, 1);

                        }


                    }
                }

            }
        }

        void Update()
        {
            if (!IsMove)
            {
                return;
            }

            if (isPause)
            {
                return;
            }

            // The timer goes back to 0 instead of having stepTime subtracted, so extra time is
            // lost. With stepTime at 0.8, a frame that reaches 0.85 starts the next count from 0.
            timer += Time.deltaTime;
            if (timer > stepTime)
            {
                timer = 0;
                Fall();
            }

            // A piece that has just landed takes no more input.
            if (isPause)
            {
                return;
            }

            InputControl();
        }

        //初始化
        public void Init(Color color, Ctrl_ ctrl, GameManager_ gameManager)
        {
            // Only children tagged Block are recolored; children with other tags keep their color.
            foreach (Transform item in transform)
            {
                if (item.tag == "Block")
                {
                    item.GetComponent<SpriteRenderer>().color = color;
                }
            }
            this.ctrl = ctrl;
            this.gameManager = gameManager;
        }

        // 下落
        private void Fall()
        {
            // 给定下一步的 Position
            Vector3 pos = transform.position;
            // The piece is moved first so that IsValidMapPosition checks the transform where it
            // would be; if that check fails, the piece is moved back up by one.
            pos.y -= 1;
            transform.position = pos;

            if (!ctrl.model.IsValidMapPosition(transform))
            { // 判断是否超出边界
                pos.y += 1;
                transform.position = pos;

                // This pause stops any further falls and input for the piece; only Resume clears
                // it.
                isPause = true;             // 暂停游戏

                // PlaceShape receives the piece at its last valid row. A true result only adds the
                // line-clear sound; FallDown runs in both cases.
                if (ctrl.model.PlaceShape(transform))
                { // 消除行成功
                    ctrl.audioManager.PlayLineClear();
                }
                gameManager.FallDown();
            }
            else
            { // 合法移动
                // Plays the drop sound on each successful one-unit step.
                ctrl.audioManager.PlayDrop();
            }
        }

        // 输入控制
        private void InputControl()
        {
            // 水平控制
            float input_horizontal = 0;
            // GetKeyDown and GetButtonDown are true only on the frame the key goes down, so
            // holding a key moves the piece one column.
            if (ETCInput.GetButtonDown("Left")||Input.GetKeyDown(KeyCode.LeftArrow))
            {
                input_horizontal = -1;
            }
            else if (ETCInput.GetButtonDown("Right")||Input.GetKeyDown(KeyCode.RightArrow))
            {
                input_horizontal = 1;
            }
            else
            {
                input_horizontal = 0;
            }
            //加入摇杆操作
          
                move_time_curr += Time.deltaTime;
           
            // When the poll window elapses and no key was pressed, the stick result is used.
            if(move_time_curr>=move_time && input_horizontal == 0)
            {
                move_time_curr = 0;
                // Either stick axis can give the direction: a value of X or H below zero means
                // left, above zero means right. A held stick therefore repeats the move about
                // every 0.1 seconds, which is at most ten columns a second.
                if (JoystickWatcher.XValue < 0 || JoystickWatcher.HValue < 0)
                {
                    input_horizontal = -1;
                }
                else if (JoystickWatcher.XValue > 0 || JoystickWatcher.HValue > 0)
                {
                    input_horizontal = 1;

                }
                else
                {
                    input_horizontal = 0;
                }
            }
         


            // Uses the same try-and-undo as Fall: shift one column, and if the model rejects it,
            // shift back without any sound.
            if (input_horizontal != 0)
            {
                Vector3 pos = transform.position;
                pos.x += input_horizontal;
                transform.position = pos;
                if (!ctrl.model.IsValidMapPosition(transform))
                { // 越界
                    pos.x -= input_horizontal;
                    transform.position = pos;
                }
                else
               { // 合法移动
                    ctrl.audioManager.PlayControl();
                }
            }

            // 旋转控制
            if (ETCInput.GetButtonDown("Up") || Input.GetKeyDown(KeyCode.UpArrow ) || Input.GetKeyDown(KeyCode.Joystick1Button0))
            {
                // Turns the piece 90 degrees clockwise about the Pivot child. If the model rejects
                // the result, the piece is turned straight back.
                transform.RotateAround(pivot.position, Vector3.forward, -90);
                if (!ctrl.model.IsValidMapPosition(transform))
                {
                    transform.RotateAround(pivot.position, Vector3.forward, 90);
                }
                else
                {
                    ctrl.audioManager.PlayControl();
                }
            }

            // 加速控制
            if (ETCInput.GetButtonDown("Down")|| Input.GetKeyDown(KeyCode.DownArrow )|| JoystickWatcher.YValue < 0 ||JoystickWatcher.VValue <0  )
            {
                // The Down key counts only on its press frame, but a stick held down is true on
                // every frame. In that case stepTime is divided by 15 once per frame, so 0.8
                // becomes about 0.0036 after two frames.
                isSpeedup = true;
                stepTime = stepTime / multiple;
            }
        }

        //暂停
        public void Pause()
        {
            isPause = true;
        }

        //继续
        public void Resume()
        {
            // Also clears the pause that Fall sets on landing, so a landed piece that still has
            // IsMove set would start falling again.
            isPause = false;
        }

        /// <summary>
        /// Shifts one column left using the same try-and-undo check as InputControl.
        /// </summary>
        private void OnJoyStickLeft()
        {
            Vector3 pos = transform.position;
            pos.x -= 1;
            transform.position = pos;
            if (!ctrl.model.IsValidMapPosition(transform))
            { // 越界
                pos.x += 1;
                transform.position = pos;
            }
            else
           { // 合法移动
                ctrl.audioManager.PlayControl();
            }
        }

        /// <summary>
        /// Shifts one column right using the same try-and-undo check.
        /// </summary>
        private void OnJoyStickRight()
        {
            Vector3 pos = transform.position;
            pos.x += 1;
            transform.position = pos;
            if (!ctrl.model.IsValidMapPosition(transform))
            { // 越界
                pos.x -= 1;
                transform.position = pos;
            }
            else
            { // 合法移动
                ctrl.audioManager.PlayControl();
            }
        }


        /// <summary>
        /// Does the same clockwise rotation with undo as the Up input in InputControl.
        /// </summary>
        private void OnJoyStickUp()
        {
            transform.RotateAround(pivot.position, Vector3.forward, -90);
            if (!ctrl.model.IsValidMapPosition(transform))
            {
                transform.RotateAround(pivot.position, Vector3.forward, 90);
            }
            else
            {
                ctrl.audioManager.PlayControl();
            }
        }

        /// <summary>
        /// Does the same speed-up as the Down input, dividing stepTime again on every call.
        /// </summary>
        private void OnJoyStickDown()
        {
            isSpeedup = true;
            stepTime = stepTime / multiple;
        }
    }
}
