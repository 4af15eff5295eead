using Scripts.Base;
using System.Collections.Generic;
using UnityEngine;

namespace lts_001
{
    /// <summary>
    /// 判断管理类: two fruits selected one after the other are cleared when they have the same value
    /// and a path of at most two turns through empty cells (-1 in MapManager.TestMap) joins them.
    /// </summary>
    public class JudgeManager : SingleTemplate_lts_001<JudgeManager>
    {
        GameObject first;

        void Update()
        {
            GameObject selected = GameManager._INSTANCE.prevSelected;
            if (selected == null || selected == first || NewController_lts_001.Instance.isOver)
                return;
            if (first == null)
            {
                first = selected;
                return;
            }
            Fruit_lts_001 a = first.GetComponent<Fruit_lts_001>();
            Fruit_lts_001 b = selected.GetComponent<Fruit_lts_001>();
            List<Vector2> path = a.Value == b.Value ? FindPath(a.X, a.Y, b.X, b.Y) : null;
            if (path == null)
            {
                NewController_lts_001.Instance.WrongCounting();
                first = selected;
                return;
            }
            MapManager.TestMap[a.X, a.Y] = -1;
            MapManager.TestMap[b.X, b.Y] = -1;
            Destroy(first);
            Destroy(selected);
            first = null;
            GameManager._INSTANCE.prevSelected = null;
            SingleTemplate_lts_001<DrawLine>.Instance.ShowLine(path);
            NewController_lts_001 controller = NewController_lts_001.Instance;
            controller.PlayAudio(controller.correctClip);
            controller.ScoreAdd();
            controller.RightCounting();

            bool left = false;
            foreach (int value in MapManager.TestMap)
                left |= value != -1;
            // 死局: fruits are left but no two of them can be linked.
            if (left && !CheckMap(-1, -1, -1, -1))
            {
                controller.isOver = true;
                controller.Siju();
            }
        }

        /// <summary>
        /// May the cells (x1, y1) and (x2, y2) of TestMap be linked; with -1 for all four, may any two
        /// fruits of one value on the map be linked.
        /// </summary>
        public bool CheckMap(int x1, int y1, int x2, int y2)
        {
            if (x1 >= 0)
                return FindPath(x1, y1, x2, y2) != null;
            int w = MapManager.TestMap.GetLength(0), h = MapManager.TestMap.GetLength(1);
            for (int i = 0; i < w * h; i++)
                for (int j = i + 1; j < w * h; j++)
                {
                    int value = MapManager.TestMap[i % w, i / w];
                    if (value != -1 && value == MapManager.TestMap[j % w, j / w] && FindPath(i % w, i / w, j % w, j / w) != null)
                        return true;
                }
            return false;
        }

        /// <summary>
        /// The cells of the path, its ends and turns, or null when no path with at most two turns exists.
        /// </summary>
        List<Vector2> FindPath(int x1, int y1, int x2, int y2)
        {
            if (x1 == x2 && y1 == y2)
                return null;
            if (Line(x1, y1, x2, y2))
                return new List<Vector2> { new Vector2(x1, y1), new Vector2(x2, y2) };
            if (Empty(x1, y2) && Line(x1, y1, x1, y2) && Line(x1, y2, x2, y2))
                return new List<Vector2> { new Vector2(x1, y1), new Vector2(x1, y2), new Vector2(x2, y2) };
            if (Empty(x2, y1) && Line(x1, y1, x2, y1) && Line(x2, y1, x2, y2))
                return new List<Vector2> { new Vector2(x1, y1), new Vector2(x2, y1), new Vector2(x2, y2) };
            for (int x = 0; x < MapManager.TestMap.GetLength(0); x++)
                if (Empty(x, y1) && Empty(x, y2) && Line(x1, y1, x, y1) && Line(x, y1, x, y2) && Line(x, y2, x2, y2))
                    return new List<Vector2> { new Vector2(x1, y1), new Vector2(x, y1), new Vector2(x, y2), new Vector2(x2, y2) };
            for (int y = 0; y < MapManager.TestMap.GetLength(1); y++)
                if (Empty(x1, y) && Empty(x2, y) && Line(x1, y1, x1, y) && Line(x1, y, x2, y) && Line(x2, y, x2, y2))
                    return new List<Vector2> { new Vector2(x1, y1), new Vector2(x1, y), new Vector2(x2, y), new Vector2(x2, y2) };
            return null;
        }

        static bool Empty(int x, int y)
        {
            return MapManager.TestMap[x, y] == -1;
        }

        /// <summary>
        /// Are the two cells on one row or column with only empty cells between them.
        /// </summary>
        static bool Line(int x1, int y1, int x2, int y2)
        {
            if (x1 != x2 && y1 != y2)
                return false;
            int dx = System.Math.Sign(x2 - x1), dy = System.Math.Sign(y2 - y1);
            for (int x = x1 + dx, y = y1 + dy; x != x2 || y != y2; x += dx, y += dy)
                if (!Empty(x, y))
                    return false;
            return true;
        }
    }
}
