/*
 * Moves the player's sprite sideways from on-screen buttons, keys or joystick axes, and sets its
 * alpha every frame from the simultaneous-vision check settings. Awake fetches those settings and
 * Start caches the SpriteRenderer, both before the first Update reads them.
 */
using UnityEngine;
using UnityEngine.UI;
using FenviRenV2.Engine;
using FenviRenV2.Data;

namespace tss_002
{
    public class MoveController : MonoBehaviour
    {
        public float speed = 5;

        private SpriteRenderer sR;
        private Color color;


        private TreatManager.AdjuectData checkData;
        private void Awake()
        {
            checkData = TreatManager.AdjustSetting("simultaneousvisioncheck");
        }

        // Use this for initialization
        private void Start()
        {
            sR = GetComponent<SpriteRenderer>();
            color = sR.color;
        }

        // Update is called once per frame
        private void Update()
        {
            // Left and right are tested separately, so holding both cancels out. Movement is speed
            // world units per second.
            if (ETCInput.GetButton("Left") || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow) || JoystickWatcher.XValue < 0 || JoystickWatcher.HValue < 0)
            {
                transform.Translate(new Vector3(-speed, 0, 0) * Time.deltaTime);
            }
            if (ETCInput.GetButton("Right") || Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow) || JoystickWatcher.XValue > 0 || JoystickWatcher.HValue > 0)
            {
                transform.Translate(new Vector3(speed, 0, 0) * Time.deltaTime);
            }

            // Only the two right-eye mainEye values fade this sprite to checkData.Alpha, keeping
            // its RGB channels; any other value restores full opacity.
            if (checkData.mainEye == "右眼为主导眼" || checkData.mainEye == "右眼被抑制")
            {
                sR.color = new Color(sR.color.r, sR.color.g, sR.color.b, checkData.Alpha);
            }
            else
            {
                sR.color = new Color(sR.color.r, sR.color.g, sR.color.b, 1);
            }
        }

        private void FixedUpdate()
        {
        }

    }
}
