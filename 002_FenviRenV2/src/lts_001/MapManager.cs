/*
 * Builds the fruit board in steps. Random values are written in pairs into an inner grid,
 * shuffled, and copied into a larger grid framed by -1 cells. The board is then instantiated as
 * fruit objects under the Maps parent and indexed by value for later matching. InitAllMap is the
 * entry point and fixes the order, since ChangeMap needs the filled inner grid and CreateMapLink
 * reads the framed one. Board state lives in static fields, so one board is shared by every reader
 * at a time.
 */
using Scripts.Base;
using System.Collections.Generic;
using UnityEngine;

namespace lts_001
{
    /// <summary>
    /// 地图管理类
    /// </summary>
    public class MapManager : MonoBehaviour
    {
        public static MapManager Instance;

        /// <summary>
        /// Maps each fruit value to the framed-grid coordinates of every cell holding it.
        /// CreateMapLink rebuilds it.
        /// </summary>
        public static Dictionary<int, LinkedList<FruitNode_lts_001>> MapCollect = new Dictionary<int, LinkedList<FruitNode_lts_001>>();

        /// <summary>
        /// Inner grid indexed [column, row], without the frame.
        /// </summary>
        public static int[,] TempMap;

        /// <summary>
        /// Framed grid indexed [column, row], two cells larger each way. Border cells hold -1, and
        /// cell (j, i) holds inner cell (j-1, i-1).
        /// </summary>
        public static int[,] TestMap;

        public int RowNum {
            get {
                return rowNum;
            }
        }
        public int ColumNum {
            get { return columNum; }
        }

        public Fruit_lts_001[] FruitPrefabs;

        public GameObject Maps;

        private int rowNum = 8;//行数
        private int columNum = 8;//列数

        /// <summary>
        /// 每行每列的移动距离
        /// </summary>
        public static float XMove = 1.4f;
        public static float YMove = 1f;

        public int xxx ;
        public int yyy ;

        void Awake()
        {
            Instance = this;
            // Rows come from xxx and columns from yyy, so the default size of 8 is always
            // overwritten before Start builds the board.
            rowNum = xxx;
            columNum = yyy;
        }

        void Start()
        {

            InitAllMap();
            InitTools();
        }

        void Update()
        {
        }

        private void InitTools()
        {
        }

        /// <summary>
        /// 初始化所有地图
        /// </summary>
        public void InitAllMap()
        {
            TestMap = new int[ColumNum + 2, RowNum + 2];
            TempMap = new int[ColumNum, RowNum];

            // 为水果矩阵成对生成数据
            for (int i = 0; i < RowNum; i++)
            {
                // Each step writes one random prefab index into two neighbouring columns. With an
                // even column count, every value then occurs an even number of times. The shuffle
                // keeps that, since it only swaps cells.
                for (int j = 0; j < ColumNum ; j += 2)
                {
                    int value = Random.Range(0,FruitPrefabs.Length);
                    TempMap[j, i] = value;
                    TempMap[j+1, i] = value;
                }
            }

            // 生成带边界的地图
            ChangeMap();

            CreateMapLink();
            JudgeManager.Instance.CheckMap(-1, -1, -1, -1);
            SingleTemplate_lts_001<DrawLine>.Instance.CreatLine();
        }

        /// <summary>
        /// 随机打乱原先地图
        /// 再生成带边界的地图
        /// </summary>
        public void ChangeMap()
        {
            // 交换随机位置
            for (int i = 0; i < RowNum; i++)
            {
                for (int j = 0; j < ColumNum; j++)
                {
                    int temp = TempMap[j, i];

                    // Each cell swaps with a random cell, so values move but are never changed. nx
                    // picks the row and ny the column, matching the [column, row] layout.
                    int nx = Random.Range(0, RowNum);
                    int ny = Random.Range(0, ColumNum);

                    TempMap[j, i] = TempMap[ny, nx];
                    TempMap[ny, nx] = temp;
                }
            }

            // 添加防爆墙
            for (int i = 0; i < RowNum + 2; i++)
            {
                for (int j = 0; j < ColumNum+2; j++)
                {
                    // For an 8 by 8 board, indices 0 and 9 form the -1 frame and indices 1 to 8
                    // hold fruit.
                    if (i==0||j==0||i==RowNum+1||j==ColumNum+1) {
                        TestMap[j, i] = -1;
                    } else {
                        TestMap[j, i] = TempMap[j-1, i-1];
                    }
                }
            }

            BuildMap();

        }

        /// <summary>
        /// 将数据插入对应的链表中
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="value"></param>
        private void AddItemToLinklist(int x,int y,int value)
        {
            // A value seen for the first time gets a new list. Later cells with that value are
            // appended in scan order, row by row.
            if (MapCollect.ContainsKey(value))
            {
                FruitNode_lts_001 node = new FruitNode_lts_001(x,y);
                MapCollect[value].AddLast(node);
            }
            else
            {
                FruitNode_lts_001 node= new FruitNode_lts_001(x,y);
                LinkedList<FruitNode_lts_001> linkedlist = new LinkedList<FruitNode_lts_001>();
                linkedlist.AddLast(node);
                MapCollect.Add(value, linkedlist);
            }
        }

        /// <summary>
        /// 创建mapCollect 收集地图中的数据 用于游戏判断
        /// </summary>
        public void CreateMapLink()
        {
            // Only interior cells are collected, and the -1 border is skipped. The map of an
            // earlier board is dropped first.
            MapCollect.Clear();
            for (int i = 1; i < RowNum + 1; i++)
            {
                for (int j = 1; j < ColumNum + 1; j++)
                {
                    AddItemToLinklist(j,i,TestMap[j,i]);
                }
            }
        }

        /// <summary>
        /// 创建地图 实例化
        /// </summary>
        public void BuildMap()
        {
            for (int i = 1; i < RowNum + 1; i++)
            {
                for (int j = 1; j < ColumNum+1; j++)
                {
                    // World position comes from the framed indices. For example, column 3 and row
                    // 2 give x = 3 * 1.4 = 4.2 and y = -2 * 1 + 0.13 = -1.87, so rows go downward.
                    // The stored value is the prefab index read from TestMap.
                    GameObject fruit = Instantiate(FruitPrefabs[TestMap[j,i]], new Vector3(j * XMove, -i * YMove + 0.13f, 0), Quaternion.identity).gameObject;
                    fruit.GetComponent<Fruit_lts_001>().X = j;
                    fruit.GetComponent<Fruit_lts_001>().Y = i;
                    fruit.GetComponent<Fruit_lts_001>().Value = TestMap[j,i];
                    fruit.transform.SetParent(Maps.transform);
                }
            }
        }


        /// <summary>
        /// Only changes the size fields. A board that is already built keeps its size until
        /// InitAllMap runs again.
        /// </summary>
        public void RowAndColumNums(int rowNums,int columNums)
        {
            rowNum = rowNums;
            columNum = columNums;
        }
    }
}
