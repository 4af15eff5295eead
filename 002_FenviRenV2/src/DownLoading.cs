/*
 * Shows SoftwareUpdate.dl_state as a pulsing tint on the attached Image by polling that shared
 * static every frame. States 1 to 5 each get their own colour, and any other value hides the
 * image.
 */
using UnityEngine;
using UnityEngine.UI;


public class DownLoading : MonoBehaviour
{
    Image image;

    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        // |sin(t)| × 0.6 sweeps the alpha between 0 and 0.6 once every π seconds. For example, t =
        // 1.57 gives about 0.6, and t = 3.14 gives about 0.
        float alpha = Mathf.Abs(Mathf.Sin(Time.time)) * 0.6f;
        if (SoftwareUpdate.dl_state == 0)
        {
            // State 0 is fully transparent, the same as the branch for unknown states.
            image.color = new Color(0, 0,0,0);
        }
        else if (SoftwareUpdate.dl_state == 1)
        {
            image.color = new Color(0, 1, 0, alpha);
        }

        else if (SoftwareUpdate.dl_state == 2)
        {
            image.color = new Color(0, 0, 1, alpha);
        }

        else if (SoftwareUpdate.dl_state == 3)
        {
            image.color = new Color(1, 0, 0, alpha);
        }

        else if (SoftwareUpdate.dl_state == 4)
        {
            image.color = new Color(1, 0, 1, alpha);
        }

        else if (SoftwareUpdate.dl_state == 5)
        {
            image.color = new Color(1,1,0, alpha);
        }
        else
        {
            image.color = new Color(0, 0, 0, 0);
        }
    }
}
