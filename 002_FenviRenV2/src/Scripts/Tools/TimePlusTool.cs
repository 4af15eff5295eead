/*
 * Time-plus tool built on SingleTemplate_lts_001 over itself, exposing OnInit and OnRelease for
 * ToolBase_lts_001.
 */
using UnityEngine;
using Scripts.Base;

namespace Scripts.Tools
{
    public class TimePlusTool : SingleTemplate_lts_001<TimePlusTool>, ToolBase_lts_001
    {
        public void OnInit()
        {
        }

        public void OnRelease()
        {
        }
    }
}
