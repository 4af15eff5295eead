/*
 * Moves a fired bullet straight along its up axis for two seconds. Hitting a BallSprite object
 * scores and hides the ball, and a bullet that hit nothing reports a miss before it is destroyed.
 */
using UnityEngine;
using DG.Tweening;

public class Tss_001_BulletAction : MonoBehaviour {

	[SerializeField] private float speed=5;

	public Rigidbody2D rig;

    public GameObject exploder_prefab;
    // Use this for initialization
    void Start () {
		rig = GetComponent<Rigidbody2D>();
		rig.velocity = transform.up * speed;
        GetComponent<AudioSource>().volume = float.Parse( Edata.GetData("Sound_Sound", "0"));
        isBreakEgg = false;
        // DesGo runs two seconds after Start whether or not the bullet hit anything, so every
        // bullet is destroyed then.
        Invoke("DesGo", 2f);
    }

    private bool isBreakEgg = false;
    void DesGo()
    {
        if (!isBreakEgg) {
            // SendMessage reaches the private Bad_Index_ColorCtrl on the controller, which ends
            // the hit streak and lowers contrast.
            GameObject.Find("EventSystem").SendMessage("Bad_Index_ColorCtrl");
        }
        Destroy(gameObject);
    }

	// Update is called once per frame
	void Update () {
		
	}
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name.Contains("BallSprite"))
        {
            print("击中彩蛋");
            isBreakEgg = true;
            GameObject.Find("EventSystem").GetComponent<Tss_001_MainControl>().AddScore();
            // The ball is hidden before CheckNextGame so that it counts as gone. The bullet keeps
            // flying and can hit more balls, each one scoring.
            collision.gameObject.SetActive(false);
            
            GameObject go= Instantiate(exploder_prefab);
            go.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
            go.transform.position = collision.transform.position;
            Destroy(go, 1f);
            GameObject.Find("EventSystem").GetComponent<Tss_001_MainControl>().CheckNextGame();
        }
    }

}
