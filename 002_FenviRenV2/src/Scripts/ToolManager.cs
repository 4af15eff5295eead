/*
 * Static entry point that branches on a ToolType_lts_001 value, with one case for TimeDecrease,
 * one for TimePlus and a default for any other value.
 */
using UnityEngine;
using Scripts.Base;
using Scripts.Tools;

namespace Scripts
{
    public class ToolManager : MonoBehaviour
    {
        public static void InitTool(ToolType_lts_001 toolType)
        {
            switch (toolType)
            {
                case ToolType_lts_001.TimeDecrease:
                    break;
                case ToolType_lts_001.TimePlus:
                    break;
                default:
                    break;
            }

        }
    }
}
