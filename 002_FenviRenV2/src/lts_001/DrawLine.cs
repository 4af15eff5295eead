using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace lts_001
{
    /// <summary>
    /// 画线类: the line that shows, for a moment, the path along which two fruits were linked.
    /// </summary>
    public class DrawLine : SingleTemplate_lts_001<DrawLine>
    {
        LineRenderer line;

        /// <summary>
        /// Makes the line, empty until a path is shown.
        /// </summary>
        public void CreatLine()
        {
            line = GetComponent<LineRenderer>();
            if (line == null)
                line = gameObject.AddComponent<LineRenderer>();
            line.startWidth = 0.1f;
            line.endWidth = 0.1f;
            line.positionCount = 0;
        }

        /// <summary>
        /// Draws through the given TestMap cells, placed as MapManager.BuildMap places the fruits.
        /// </summary>
        public void ShowLine(List<Vector2> cells)
        {
            StopAllCoroutines();
            line.positionCount = cells.Count;
            for (int i = 0; i < cells.Count; i++)
                line.SetPosition(i, new Vector3(cells[i].x * MapManager.XMove, -cells[i].y * MapManager.YMove + 0.13f, 0));
            StartCoroutine(Hide());
        }

        IEnumerator Hide()
        {
            yield return new WaitForSeconds(0.3f);
            line.positionCount = 0;
        }
    }
}
