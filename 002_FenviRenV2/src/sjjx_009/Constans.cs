using UnityEngine;

namespace sjjx_009
{
    /// <summary>
    /// Fish scores by type index 0 to 4, which BornPrefab gives each fish it spawns.
    /// </summary>
    public class Constans
    {
        // 鱼的分数
        public const int FishScore0 = 5;
        public const int FishScore1 = 10;
        public const int FishScore2 = 20;
        public const int FishScore3 = 50;
        public const int FishScore4 = 100;

        // 音效
        public const int ClipFishing = 0;
        public const int ClipBg = 1;

        // 鱼的移动速度
        public const float FishGordMoveSpeed = 300;

        // 游戏时间
        public const float GameTimerStart = 180;
    }
}
