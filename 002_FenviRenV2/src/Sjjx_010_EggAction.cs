/*
 * Handles a falling egg's trigger contacts. Hitting the basket scores a point, and hitting the
 * ground loses one and spawns a short-lived broken-egg effect. In both cases the main action on
 * the EventSystem object is asked to schedule the next egg before this egg is destroyed.
 */
using FenviRenV2.Engine;
using UnityEngine;

public class Sjjx_010_EggAction : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name.Contains("BasketImage"))
        {
            GameObject.Find("EventSystem").GetComponent<Sjjx_010_MainAction>().AddScore(1);
            GameObject.Find("EventSystem").GetComponent<Sjjx_010_MainAction>().DelayCreatEgg();
            Destroy(gameObject);
        }
        else if (other.name.Contains("GroundPlane"))
        {
            GameObject.Find("EventSystem").GetComponent<Sjjx_010_MainAction>().ReduceScore(1, false);
            GameObject.Find("EventSystem").GetComponent<Sjjx_010_MainAction>().DelayCreatEgg();

            GameObject go = Instantiate(GameObject.Find("EventSystem").GetComponent<Sjjx_010_MainAction>().brokenEggAnimatePrefab);
            // The effect volume comes from the saved Sound_Sound setting, which defaults to 0
            // (silent) when nothing is saved.
            go.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
            go.transform.SetParent(gameObject.transform.parent);
            go.transform.position = transform.position;
            // The effect object is destroyed after 1.5 seconds.
            Destroy(go, 1.5f);

            Destroy(gameObject);

        }
        // Hitting desImg removes the egg without changing the score or scheduling another egg.
        if (other.gameObject.name == "desImg")
        {
            Destroy(gameObject);
        }
    }
}
