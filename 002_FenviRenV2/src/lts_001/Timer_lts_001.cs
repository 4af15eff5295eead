/*
 * Drains a UI slider each frame while the game is neither paused nor over, and raises
 * GameManager.IsOver once the slider reaches zero. GameManager then turns that flag into a win or
 * a loss.
 */
using UnityEngine;
using UnityEngine.UI;

namespace lts_001
{
    public class Timer_lts_001 : SingleTemplate_lts_001<Timer_lts_001>
    {
        Slider _slider;

        public float SliderValue {
            get {
                if (!_slider)
                {
                    _slider = GetComponent<Slider>();
                }
                return _slider.value;
            }
            set {
                _slider.value = value;
            }
        }

        void Start()
        {
            _slider = GetComponent<Slider>();
        }

        void Update()
        {
            if (!GameManager.IsPause&& !GameManager.IsOver)
            {
                // The step is per frame, not per second, so going from 1 to 0 takes 10000 frames.
                _slider.value -= 0.0001f;
            }
            if (_slider.value <= 0)
            {
                GameManager.IsOver = true;
            }
        }
    }
}
