/*
 * Plots the recorded contrast choices of each eye on a prepared graph. Existing point objects are
 * moved vertically by value, and line objects cloned from a prototype join each point to the next.
 * The value lists must be assigned before RanderGraph runs, and each eye needs at least as many
 * point objects as values.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GaborGraph : MonoBehaviour
{

    public GameObject proto_Point;
    public GameObject proto_Line;

    public List<GameObject> PointsLeft = new List<GameObject>();
    public List<GameObject> PointsRight = new List<GameObject>();

    private List<GameObject> LinesLeft = new List<GameObject>();
    private List<GameObject> LinesRight = new List<GameObject>();

    public Color LeftColor = Color.red;
    public Color RightColor = Color.blue;

    public GameObject container_left;
    public GameObject container_right;

    public GameObject graph;

    public List<float> rightEyeEVals;
    public List<float> rightEyeCPDValues;


    public List<float> leftEyeEVals;
    public List<float> leftEyeCPDValues;

    public Button buttonClose;

    void Start()
    {
    }

    void Update()
    {

    }

    //渲染谱线
    public void RanderGraph()
    {
        // One line per gap between points, so n points get n - 1 lines; lines are appended on
        // every call and the loops below use them from index 0.
        for (int i = 0; i < PointsLeft.Count - 1; i++)
        {
            GameObject go = Instantiate(proto_Line, container_left.transform);
            LinesLeft.Add(go);
        }

        for (int i = 0; i < PointsRight.Count - 1; i++)
        {
            GameObject go = Instantiate(proto_Line, container_right.transform);
            LinesRight.Add(go);
        }

        var containerRect = graph.GetComponent<RectTransform>();

        #region  右眼

        //点
        for (int i = 0; i < rightEyeEVals.Count; i++)
        {
            GameObject go = PointsRight[i];

            // Each 10 in value raises the point 22.5 units: 10 gives y -177.5, 90 gives 2.5 and
            // 100 gives 25. The x position stays where the point was placed.
            float offset = (10 - rightEyeEVals[i] / 10) * -22.5f;
            Vector2 anchoredPosition = go.GetComponent<RectTransform>().anchoredPosition;
            go.GetComponent<RectTransform>().anchoredPosition = new Vector2(anchoredPosition.x, 25 + offset);
            go.SetActive(true);
        }

        //线
        for (int i = 1; i < rightEyeEVals.Count; i++)
        {
            GameObject go_Line = LinesRight[i - 1];
            go_Line.GetComponent<Image>().color = RightColor;
            RectTransform lineRect = go_Line.GetComponent<RectTransform>();

            RectTransform pre = PointsRight[i - 1].GetComponent<RectTransform>();
            RectTransform current = PointsRight[i].GetComponent<RectTransform>();

            // The line's centre is the midpoint of the two points, written as the smaller
            // coordinate plus half the gap.
            lineRect.anchoredPosition = new Vector2(
                Mathf.Min(current.anchoredPosition.x, pre.anchoredPosition.x) + Mathf.Abs(current.anchoredPosition.x - pre.anchoredPosition.x) / 2,
                Mathf.Min(current.anchoredPosition.y, pre.anchoredPosition.y) + Mathf.Abs(current.anchoredPosition.y - pre.anchoredPosition.y) / 2);

            // Angle of the segment; adding 90 turns the line image, whose length runs along its
            // height, onto the segment.
            float angle = Mathf.Atan2((current.anchoredPosition.y - pre.anchoredPosition.y), (current.anchoredPosition.x - pre.anchoredPosition.x));
            float distance = Vector2.Distance(current.anchoredPosition, pre.anchoredPosition);

            lineRect.localEulerAngles = new Vector3(0, 0, angle * Mathf.Rad2Deg + 90);
            // Height is the gap less 14 units, so each end stops 7 units short of a point's
            // centre.
            lineRect.sizeDelta = new Vector2(2, distance - 14);
            go_Line.SetActive(true);
        }

        #endregion

        #region 左眼



        //点
        for (int i = 0; i < leftEyeEVals.Count; i++)
        {
            GameObject go = PointsLeft[i];

            // Same mapping as the right eye; the left lines below use LeftColor.
            float offset = (10 - leftEyeEVals[i] / 10) * -22.5f;

            Vector2 anchoredPosition = go.GetComponent<RectTransform>().anchoredPosition;
            go.GetComponent<RectTransform>().anchoredPosition = new Vector2(anchoredPosition.x, 25 + offset);
            go.SetActive(true);
        }

        //线
        for (int i = 1; i < leftEyeEVals.Count; i++)
        {
            GameObject go_Line = LinesLeft[i - 1];
            go_Line.GetComponent<Image>().color = LeftColor;

            RectTransform lineRect = go_Line.GetComponent<RectTransform>();

            RectTransform pre = PointsLeft[i - 1].GetComponent<RectTransform>();
            RectTransform current = PointsLeft[i].GetComponent<RectTransform>();

            lineRect.anchoredPosition = new Vector2(
                Mathf.Min(current.anchoredPosition.x, pre.anchoredPosition.x) + Mathf.Abs(current.anchoredPosition.x - pre.anchoredPosition.x) / 2,
                Mathf.Min(current.anchoredPosition.y, pre.anchoredPosition.y) + Mathf.Abs(current.anchoredPosition.y - pre.anchoredPosition.y) / 2);

            float angle = Mathf.Atan2((current.anchoredPosition.y - pre.anchoredPosition.y), (current.anchoredPosition.x - pre.anchoredPosition.x));
            float distance = Vector2.Distance(current.anchoredPosition, pre.anchoredPosition);

            lineRect.localEulerAngles = new Vector3(0, 0, angle * Mathf.Rad2Deg + 90);
            lineRect.sizeDelta = new Vector2(2, distance - 14);
            go_Line.SetActive(true);
        }
        #endregion

        graph.SetActive(true);


    }

    /// <summary>
    /// Only hides the graph; points and lines keep the positions last set.
    /// </summary>
    public void btnCloseClick()
    {
        graph.SetActive(false);
    }
}
