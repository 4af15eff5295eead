/*
 * Judges freehand tracing of a shape given by the children of the scene object named "point".
 * While the left button is held, each frame adds mouse travel to the stroke length. When the
 * pointer is 60 or more from every point, that travel also counts toward the off-shape length. On
 * release, the stroke wins if it is long enough and at most a quarter of it is off-shape, showing
 * winImg or loseImg with a sound. Meanwhile MakeLine draws each stroke as its own red LineRenderer
 * child built from raycast hits.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace sjjx_014
{
    public class GameController : MonoBehaviour
    {
        //根据图片路径来生成点
        public GameObject tipsImg;
        public List<GameObject> pointList;
        public float distance;
        float minDistance;
        public AudioClip winClip;//拟定选用的素材
        public AudioClip resetClip;//拟定选用的素材
        public GameObject winImg;
        public GameObject loseImg;
        void Start()
        {
            // Points are appended in child order, and GetMinDistance measures them pairwise in
            // that order, so the hierarchy order defines the outline.
            foreach (Transform child in GameObject.Find("point").transform)
            {
                pointList.Add(child.gameObject);
            }
            distance = GetMinDistance(pointList);
            minDistance = distance;
           
        }

        bool isPressed;
        LineRenderer ren;
        Vector3 lastPos;
        public Material material;
        public float outMouseDistance;//总外边画笔长度
        public float mouseDistance;//画笔总长度
        bool isStart;//开始画笔了
        Vector3 lastMousePosition;//上一次画笔鼠标的位置
        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                lastMousePosition = Input.mousePosition;
                isStart = true;
                // Each stroke is judged on its own.
                mouseDistance = 0;
                outMouseDistance = 0;
            }
            if (isStart)
            {
                //进行画笔
                Vector3 currentMousePosition = Input.mousePosition;
                // Travel is measured in screen pixels between successive frames' mouse positions.
                float distance= Vector3.Distance(lastMousePosition, currentMousePosition);
                mouseDistance += distance;
                // isOut is updated at the end of Update, so this uses the value from the previous
                // frame's pointer position.
                if (isOut)
                {
                    outMouseDistance += distance;
                }
                lastMousePosition = currentMousePosition;
            }
            if (Input.GetMouseButtonUp(0))
            {                
                // Example: a 200-long stroke passes with 50 or less off-shape but fails with 60,
                // even if it is long enough.
                if (mouseDistance>=minDistance&&outMouseDistance<=0.25f*mouseDistance)//检测画的是否与目标图片相匹配，后续操作
                {
                    winImg.SetActive(true);
                    AudioSource.PlayClipAtPoint(winClip, Camera.main.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));//获胜
                    
                }
                else//反馈
                {
                    loseImg.SetActive(true);
                    AudioSource.PlayClipAtPoint(resetClip, Camera.main.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));//重来
                }
                isStart = false;
            }
            // Point positions from transform.position are compared straight with the screen mouse
            // position. This runs every frame, pressed or not.
            if (GetMin(GetDistanceList(pointList, Input.mousePosition))>=60)//得出与目标的位置，进而进行画笔距离之间的计算，得出反馈
            {
                isOut = true;
            }
            else
            {
                isOut = false;
            }

           
            MakeLine();
        }

        //获取最小值
        float GetMin(List<float> numList)
        {
            // Starts from the first entry, so the list must not be empty; with no point children
            // this throws.
            float minNum = numList[0];
            for (int i = 0; i < numList.Count; i++)
            {
                if (minNum> numList[i])
                {
                    minNum = numList[i];
                }
            }
            return minNum;
        }

        //返回图片当前鼠标到点的距离
        List<float> GetDistanceList(List<GameObject> gameList, Vector3 mousePos)
        {
            List<float> distanceList = new List<float>();
            for (int i = 0; i < gameList.Count; i++)
            {
                distanceList.Add(Vector3.Distance(gameList[i].transform.position, mousePos));
            }
            return distanceList;
        }

        Color paintColor = Color.red;
        float paintSize = 0.1f;
        List<Vector3> paintPos = new List<Vector3>();
        bool isOut = false;//画笔是否超出范围

        //获取鼠标的位置
        Vector3 GetMousePosition()
        {
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            {
                // This needs a 3D collider under the cursor. The hit is pulled 0.01 along −z so
                // the line is not drawn exactly on the hit surface.
                return (hit.point - new Vector3(0, 0, 0.01f));
            }
            else
            {
                // A miss yields the world origin, which is then used as a stroke point.
                return Vector3.zero;
            }
        }
        //画线
        void MakeLine()
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Each press builds a new line object under this one. It stays in the scene after
                // release, so strokes accumulate.
                GameObject lineObj = new GameObject();
                lineObj.transform.SetParent(transform);
                ren = lineObj.AddComponent<LineRenderer>();
                ren.material = material;
                ren.startColor = paintColor;
                ren.endColor = paintColor;
                ren.startWidth = paintSize;
                ren.endWidth = paintSize;
                ren.numCapVertices = 2;//设置顶点数
                ren.numCornerVertices = 2;
                lastPos = GetMousePosition();
                paintPos.Add(lastPos);
                ren.positionCount = paintPos.Count;
                ren.SetPositions(paintPos.ToArray());
                isPressed = true;
            }

            if (isPressed)
            {
                if (Vector3.Distance(lastPos, GetMousePosition()) > 0.1f)
                {
                    paintPos.Add(GetMousePosition());
                    lastPos = GetMousePosition();
                }
                ren.positionCount = paintPos.Count;
                ren.SetPositions(paintPos.ToArray());
            }
            if (Input.GetMouseButtonUp(0))
            {
                isPressed = false;
                // Clearing the list on release makes the next press start a fresh line instead of
                // extending this one.
                paintPos.Clear();
                ren = null;
            }
        }
        //T位点之间的距离总和(例如：长方形)
        float GetMinDistance(List<GameObject> gameList)
        {
            float sum = 0;
            //计算点之间的距离
            for (int i = 1; i < gameList.Count; i++)
            {
                float distance = Vector3.Distance(gameList[i - 1].transform.position, gameList[i].transform.position);
                // Example: points at (0,0), (100,0) and (100,100) give (100 + 100) × 0.1 = 20, and
                // the × 0.9 below makes the required stroke length 18.
                sum += (distance * 0.1f);
            }
            return sum*0.9f;//距离总和
        }
    }
}
