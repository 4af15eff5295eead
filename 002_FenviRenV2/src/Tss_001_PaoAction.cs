/*
 * Aims the cannon and fires bullets. Each frame it turns the cannon towards the mouse, or by
 * joystick input in joystick mode, and fires on a click or joystick button 0 while the
 * tss_001_gameover flag is nonzero. Each shot tints its bullet from the shared contrast settings
 * and reports the shot to Tss_001_MainControl.
 */
using UnityEngine;
using UnityEngine.UI;
using FenviRenV2.Engine.UI;
using DG.Tweening;
using FenviRenV2.Engine;

public class Tss_001_PaoAction : MonoBehaviour {

    public Text textA;
	public GameObject shootPoint;

    public float fireRate = 0.5f;
	public GameObject bulletPrefab;
    public Tss_001_MainControl controller;
	private float nextFire;

    SpriteRenderer render;

    TreatManager.AdjuectData checkData;
    // Use this for initialization
    private void Start()
    {
        // Allows firing; Tss_001_MainControl.GameOver clears this flag when shots run out.
        PlayerPrefs.SetInt("tss_001_gameover", 1);
        checkData = Tss_001_MainControl.checkData;

        // Joystick aim starts at −45° about z.
        deg = -45;
    }

    // Update is called once per frame
    void Update()
    {
        textA.text = "透明度是:" + checkData.Alpha.ToString();
        if (JoystickWatcher.IsUseJoySticks)
        {
            
            if (controller.ui.IsActiveJoyStick == false)
            {
                FollowByJoyStick();
            }
        }
        else
        {
            FollowByMouse();
        }
        Hit();
    }

    private void Hit()
    {
        // && binds tighter than ||, so a mouse click always fires, while joystick button 0 fires
        // only when the UI joystick is not active.
        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Joystick1Button0) && controller.ui.IsActiveJoyStick == false)
        {
            if (System.Convert.ToBoolean(PlayerPrefs.GetInt("tss_001_gameover")))
            {
                print("发射炮弹");
		 GameObject bullet = Instantiate(bulletPrefab,shootPoint.transform.position,shootPoint.transform.rotation);
               render = bullet.GetComponent<SpriteRenderer>();
                // In the left-eye cases the red bullet takes the contrast Alpha; otherwise it is
                // fully opaque.
                if (checkData.mainEye == "左眼为主导眼" || checkData.mainEye == "左眼被抑制")
                {
                    render.color = new Color(1f, 0f,0f,checkData.Alpha);
                }
                else
                {
                    render.color = new Color(1f, 0f, 0f, 1f);
                }
                GameObject.Find("EventSystem").GetComponent<Tss_001_MainControl>().ReducePaodan();
            }
        }
    }

    /// <summary>
    /// Points the cannon's up axis at the mouse in screen space. Directions below horizontal are
    /// ignored, so the cannon keeps its last upward aim.
    /// </summary>
    private void FollowByMouse()
    {
        var pos = Input.mousePosition;
        var point = Camera.main.WorldToScreenPoint(transform.position);
        var offset = pos - point;
        offset.z = 0;
        offset = offset.normalized;
        if (offset.y >= 0)
        {
            transform.up = offset;
        }
    }

    private float deg = 0;
    /// <summary>
    /// Turns at 40° per second for each active input. The held X axis and the H value each add or
    /// subtract, so both together turn at 80° per second. For example, holding a negative X for 0.5
    /// s from −45° gives −25°. deg is neither wrapped nor clamped.
    /// </summary>
    private void FollowByJoyStick()
    {
        // 先是左右shift
        var shiftAxis = Input.GetAxis("X");
        // 后是XY轴的摇杆
        var stickAxis = Input.GetAxis("6th");
        if (JoystickWatcher.IsHandingX)
        {
            deg = deg + (Time.deltaTime * (JoystickWatcher.XValue < 0 ? 1 : -1) * 40);
        }

        if (JoystickWatcher.HValue != 0)
        {
            deg = deg + Time.deltaTime * (JoystickWatcher.HValue < 0 ? 1 : -1) * 40;
        }
        var vec = transform.localEulerAngles;

        transform.localEulerAngles = new Vector3(vec.x, vec.y, deg);

    }
}
