using UnityEngine;
using UnityEngine.UI;

namespace Games_sjjx_007
{
    /// <summary>
    /// The red flash of a miss: setting FadeIn_ing raises the image's alpha to maxAlpha, after which
    /// it fades back out to clear.
    /// </summary>
    public class Fade : MonoBehaviour
    {
        public bool FadeIn_ing;
        public float maxAlpha = 0.5f;
        public float speed = 2f;

        void Update()
        {
            Graphic image = GetComponent<Graphic>();
            Color c = image.color;
            if (FadeIn_ing)
            {
                c.a = Mathf.Min(maxAlpha, c.a + speed * Time.deltaTime);
                FadeIn_ing = c.a < maxAlpha;
            }
            else
            {
                c.a = Mathf.Max(0, c.a - speed * Time.deltaTime);
            }
            image.color = c;
        }
    }
}
