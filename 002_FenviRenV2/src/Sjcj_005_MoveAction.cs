/*
 * Moves a spawned wall left at speed units per second each frame and destroys it when it touches a
 * DestroyBox trigger.
 */
using UnityEngine;

public class Sjcj_005_MoveAction : MonoBehaviour {

    public float speed=2;
	// Use this for initialization
	void Start () {
		
	}
	void Update () {

        transform.Translate(Vector3.left * Time.deltaTime * speed);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.name.Contains("DestroyBox"))
        {
            Destroy(gameObject);
        }
    }
}
