using UnityEngine;
using UnityEngine.UI;

public class RegulationCon : MonoBehaviour
{
    private bool showNext = true;
    // Start is called before the first frame update
    void Start()
    {
        // Each click flips the first child's visibility. The first click shows it, because showNext
        // starts true.
        GetComponent<Button>().onClick.AddListener(() =>
        {
            transform.GetChild(0).gameObject.SetActive(showNext);
            showNext = !showNext;
        });
    }
}
