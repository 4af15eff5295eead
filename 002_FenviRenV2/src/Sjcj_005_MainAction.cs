/*
 * Runs a tap-to-fly runner on the player object. A five-second countdown runs first, then walls
 * and clouds spawn ahead of the player, a click makes the player jump, and trigger contacts score
 * points or end the game. Start freezes the Rigidbody2D and the background scroll. BeforStart
 * ticks once per second and then hands over to GameStart, which releases physics and starts the
 * two self-repeating spawn coroutines. Hitting a Wall calls GameOver, which stops time and music
 * through the shared UIFrameEventAction; Restart undoes that and adds a two-second grace period.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using FenviRenV2.Engine.UI;
using DG.Tweening;

public class Sjcj_005_MainAction : MonoBehaviour
{
    /// <summary>
    /// Pause toggle used by TimeController. When it is true, the next call pauses, so its Inspector
    /// value decides what the first call does.
    /// </summary>
    public bool isTime;

    /// <summary>
    /// Cleared by GameOver so that clicks no longer move the player; Restart sets it again.
    /// </summary>
    public bool isJump = true;
    public float jumpForce=5f;
    public float downForce=5f;

    public GameObject helpTips;

    /// <summary>
    /// Running score, 50 per door, which AddScore mirrors into TreatManager.LastGameScore.
    /// </summary>
    int scoreNumber = 0;
    public GameObject wallPrefab;
    public Transform wallbornpoint; 
    /// <summary>
    /// Wall speed. It rises by 0.1 before each wall spawns and is never reset, so the first wall
    /// moves at 2.1.
    /// </summary>
    float s_speed=2f;

    public GameObject[] cloudGroup;

    public GameObject plane_born_point;

    //倒计时
    public int daojishi_time;
    public Text daojishi_time_txt;

    public GameObject bg;

    public UIFrameEventAction ui;

    void Start()
    {
        // The countdown takes five one-second ticks in BeforStart. The label shows 5, 4, 3, 2, 1,
        // 0, and GameStart runs on the tick that reaches 0.
        daojishi_time = 5;
        daojishi_time_txt.text = daojishi_time.ToString();
        scoreNumber = 0;
        ui.SetScoreText(scoreNumber.ToString());

        daojishi_time_txt.gameObject.SetActive(true);
        helpTips.SetActive(false);
        //刚体不能动
        gameObject.GetComponent<Rigidbody2D>().simulated = false;
        // Physics and background scrolling stay off until GameStart, so the player hangs still
        // during the countdown.
        bg.GetComponent<Sjcj_005_bgRoll>().enabled = false;
        StartCoroutine(BeforStart());


        // Marks play as running and clears the score handed to TreatManager before the first door.
        FilePath.IsPLAY = true;
        FenviRenV2.Engine.TreatManager.LastGameScore = 0;
    }
    /// <summary>
    /// Switches between paused and running through Time.timeScale. Pausing also halts the spawn
    /// coroutines, because WaitForSeconds uses scaled time.
    /// </summary>
    public void TimeController()
    {
        if (isTime)
        {
            Time.timeScale = 0;
            isTime = false;
        }
        else
        { Time.timeScale = 1; isTime = true; }
    }


    /// <summary>
    /// Restarts itself once a second instead of looping. Each run waits 1 s, decrements the counter
    /// and shows it, then either schedules the next run or calls GameStart at 0.
    /// </summary>
    public IEnumerator BeforStart()
    {
        yield return new WaitForSeconds(1f);
        daojishi_time--;
        daojishi_time_txt.text = daojishi_time.ToString();
        if (daojishi_time > 0)
        {
            StartCoroutine(BeforStart());
        }
        else
        {
            GameStart();
        }

    }
    // Use this for initialization
    public void GameStart()
    {
        // The player is moved to the spawn point before physics is switched on, so it starts
        // falling from there.
        transform.position = plane_born_point.transform.position;
        StartCoroutine(CreatWall());
        StartCoroutine(CreatCloud());
        gameObject.GetComponent<Rigidbody2D>().simulated = true;
        bg.GetComponent<Sjcj_005_bgRoll>().enabled = true;
        //倒计时
        daojishi_time_txt.gameObject.SetActive(false);

    }

    // Update is called once per frame
    void Update()
    {
        // Clicks over UI elements such as the pause or game-over buttons do not make the player
        // jump.
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (isJump)
                {
                    // Sets velocity outright instead of adding force, so each jump has the same
                    // height however fast the player was falling, and horizontal velocity is
                    // zeroed.
                    GetComponent<Rigidbody2D>().velocity = new Vector2(0, jumpForce);
                }
            }

        }
    }
    /// <summary>
    /// Spawns one random cloud 4–6 seconds after each call, 2–5 units above the wall spawn point,
    /// then restarts itself. The int overload of Random.Range excludes its upper bound, so every
    /// cloudGroup entry can be chosen.
    /// </summary>
    public IEnumerator CreatCloud()
    {
        float t = Random.Range(4f, 6f);
        yield return new WaitForSeconds(t);
        float height = Random.Range(2f, 5f);
        int index = Random.Range(0, cloudGroup.Length);

        GameObject child = Instantiate(cloudGroup[index]);
        child.transform.SetParent(transform.parent);
        child.transform.position = wallbornpoint.position + new Vector3(0, height, 0);
        // Each cloud is removed 10 seconds after it appears.
        Destroy(child, 10f);

        StartCoroutine(CreatCloud());
    }

    /// <summary>
    /// Spawns a wall at once, then waits before restarting itself, with a gap that shrinks as walls
    /// speed up. For example, the first wall gets speed 2.1, so the wait falls between 5 − 2.31 =
    /// 2.69 and 8 − 2.31 = 5.69 seconds. From about the 35th wall, at a speed near 5.5, even the
    /// upper bound is under 2 and every gap is clamped to 2 seconds.
    /// </summary>
    public IEnumerator CreatWall()
    {
        float height = Random.Range(-1f, 4f);

        GameObject child = Instantiate(wallPrefab);
        child.transform.SetParent(transform.parent);
        child.transform.position = wallbornpoint.position + new Vector3(0, height, 0);
        s_speed += 0.1f;
        child.GetComponent<Sjcj_005_MoveAction>().speed = s_speed;

        float t = Random.Range(5f, 8f) - child.GetComponent<Sjcj_005_MoveAction>().speed * 1.1f;
        if (t <= 2f) {
            t = 2f;
        }
        yield return new WaitForSeconds(t);
        StartCoroutine(CreatWall());
    }


    

    /// <summary>
    /// Both checks run, so an object whose name contains both Wall and Door ends the game and also
    /// scores.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.name.Contains("Wall"))
        {
            GameOver();
        }
        if (other.gameObject.name.Contains("Door"))
        {
            AddScore();
        }

    }
    /// <summary>
    /// Freezing timeScale stops physics and the spawn coroutines, but Update still runs, so isJump
    /// is cleared as well.
    /// </summary>
    public void GameOver()
    {
        print("gameover");

        isJump = false;
        ui.OpenGameoverPanel();
        Time.timeScale = 0;
        Camera.main.GetComponent<AudioSource>().enabled = false;
    }
    public void AddScore()
    {
        scoreNumber += 50;
        ui.SetScoreText(scoreNumber.ToString());
        FenviRenV2.Engine.TreatManager.LastGameScore = scoreNumber;
    }

    /// <summary>
    /// Spawn coroutines and walls already on screen carry on. Only the score, position, panels,
    /// jumping and the music are reset here.
    /// </summary>
    public void Restart()
    {
        Time.timeScale = 1;
        isJump = true;
        Camera.main.GetComponent<AudioSource>().enabled = true;
        scoreNumber = 0;
        ui.SetScoreText(scoreNumber.ToString());
        transform.position = plane_born_point.transform.position;
        ui.CloseGameoverPanel();
        helpTips.SetActive(false);
        StartCoroutine(PowerPlane());
    }
    /// <summary>
    /// Grace period after Restart: the collider and Rigidbody2D simulation are off for two scaled
    /// seconds, so the player cannot hit a wall still on screen at the spawn point.
    /// </summary>
    public IEnumerator PowerPlane() {
        GetComponent<CircleCollider2D>().enabled = false;
        GetComponent<Rigidbody2D>().simulated = false;
        yield return new WaitForSeconds(2f);
        GetComponent<CircleCollider2D>().enabled = true;
        GetComponent<Rigidbody2D>().simulated = true;
    }

}
