/*
 * Turns the static IsOver flag, raised elsewhere such as by the slider timer, into a single win or
 * lose call on the controller, deciding by whether any fruit objects remain under the map parent.
 */
using UnityEngine;

namespace lts_001
{
    /// <summary>
    /// 游戏状态管理类，管理游戏的进度
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public static bool IsPause;

        public static bool IsOver;

        public GameObject prevSelected;

        public static GameManager _INSTANCE;
        private void Awake()
        {
            IsOver = false;
            _INSTANCE = this;
        }

        void Update()
        {
            if (IsOver)
            {
                // Fruit left means a loss. The controller's isOver is set first because its
                // LoseEvent and WinEvent do nothing unless it is true, and IsOver is cleared so
                // this runs once.
                if (MapManager.Instance.Maps.transform.childCount != 0)
                {
                    NewController_lts_001.Instance.isOver = true;
                    NewController_lts_001.Instance.LoseEvent();
                    IsOver = false;
                }
                else
                {
                    NewController_lts_001.Instance.isOver = true;
                    NewController_lts_001.Instance.WinEvent();
                    IsOver = false;
                }
            }
        }
    }
}
