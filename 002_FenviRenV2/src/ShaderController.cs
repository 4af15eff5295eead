/*
 * Runs a stereopsis test with six shader-drawn targets that must be clicked in a random order.
 * Init shuffles the six indices, queues them as the expected order, and gives each material an
 * _OffsetD depth that falls from the full offset for the first target to one sixth of it for the
 * last. OnPointerClick maps the click into canvas coordinates, compares it with each target and
 * reports right or wrong to the game controller. Three full rounds in a row shrink offset, any
 * wrong click widens it, and the shown distance is converted to degrees after each change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using FenviRenV2.Engine;


public class ShaderController : MonoBehaviour, IPointerClickHandler
{
    //存储shader材质的列表
    public List<Material> materials;
    public List<Vector2> positions;
    public Vector2 size;
    public Text distance;

    TreatManager.AdjuectData checkData;

    List<int> numList;
    Queue<int> rightQueue;

    public int rightCount;
    public int wrongCount;
    public int maxRightCount;

    public int lv;

    public string lan_fenkaijuli;

    float offset;
    void Start()
    {
        checkData = TreatManager.AdjustSetting("stereopsischeck");
        rightCount = 0;
        wrongCount = 0;
        maxRightCount = 3;

        // Starting separation from the adjuster setting: disPix 20 gives offset 24, and 16 is
        // added back wherever the value is turned into degrees.
        offset = checkData.disPix * 2 - 16; 

        Init();
        lan_fenkaijuli = TipsController.Text("分开距离");
    }

    /// <summary>
    /// 初始化2d图层距离
    /// </summary>
    void Init()
    {
        numList = CreateList(6);
        rightQueue = new Queue<int>();

        for (int i = 0; i < numList.Count; i++)
        {
            rightQueue.Enqueue(numList[i]);
            Debug.Log("正确顺序 : " + numList[i]);
        }

        for (int i = 0; i < numList.Count; i++)
        {
            float x = positions[numList[i]].x;
            float y = positions[numList[i]].y;
            materials[numList[i]].SetVector("_Position", new Vector4(x, y, 0, 0));
            materials[numList[i]].SetVector("_Size", new Vector4(size.x, size.y, 0, 0));

            // The first queued target gets the full offset and the last one sixth of it: with
            // offset 24, i=0 gives -24 and i=5 gives -4.
            float rate = (6 - i) * 1f / 6f;
            float temp = offset * rate;
            materials[numList[i]].SetFloat("_OffsetD", -temp);
            Debug.Log("序号 : " + numList[i] + " , 值 : " + (-temp));
        }
        // Shows every target image again, including those hidden by correct clicks in the last
        // round.
        for (int i = 0; i < 6; i++)
        {
            transform.Find("Image" + (i + 1).ToString()).gameObject.SetActive(true);
        }

        float distanceFloat = TreatManager.PixToDegInStero(offset + 16, 16);
        distance.text = TreatManager.DegToStringInStero(distanceFloat);
    }

    void Update()
    {

    }

    public void OnPointerClick(PointerEventData eventData)
    {
        CanvasScaler scaler = transform.parent.GetComponent<CanvasScaler>();
        Vector2 ReferenceResolution = scaler.referenceResolution;

        // Screen coordinates are shifted to the centre and scaled to the reference resolution, the
        // space positions uses: on a 1920-wide screen with a 1280 reference, a click 300 px right
        // of centre becomes x 200.
        Vector2 m_Position = eventData.position - new Vector2(Screen.width / 2, Screen.height / 2);

        float x = (m_Position.x * scaler.referenceResolution.x / Screen.width);
        float y = (m_Position.y * scaler.referenceResolution.y / Screen.height);

        var clickPoint = new Vector2(x, y);

        for (int i = 0; i < positions.Count; i++)
        {
            // Any target within 200 units of the click counts, so overlapping targets can all be
            // judged against one click.
            if (Vector2.Distance(clickPoint, positions[i]) <= 200)
            {
                // Only the head of the queue is the correct target; the queue is refilled by Init
                // right after the last hit, so it is never empty here.
                int rightOrder = rightQueue.Peek();
                if (i == rightOrder)
                {
                    transform.Find("Image" + (i + 1).ToString()).gameObject.SetActive(false);

                    rightQueue.Dequeue();

                    for (int j = 0; j < materials.Count; j++)
                    {
                        float tempOffset = materials[j].GetFloat("_OffsetD");
                        materials[j].SetFloat("_OffsetD", tempOffset);
                    }

                    Lts_004.GameController.Instance.CorreteCallBack();
                    if (rightQueue.Count == 0)
                    {
                        // Right counts a finished round, then Init reshuffles using the possibly
                        // smaller offset.
                        Right();
                        Init();
                    }
                }
                else
                {
                    Wrong();
                    for (int j = 0; j < materials.Count; j++)
                    {
                        float tempOffset = materials[j].GetFloat("_OffsetD");
                        // Wrong has already raised offset by two steps, but the current materials
                        // move by only one step until the next Init.
                        tempOffset += GameParam.stereopsis;
                        materials[j].SetFloat("_OffsetD", tempOffset);
                    }

                    Lts_004.GameController.Instance.WrongCallBack();
                }
            }
        }
    }

    /// <summary>
    /// Draws values from 0 to 5 and retries on duplicates, so num must not exceed 6.
    /// </summary>
    public List<int> CreateList(int num)
    {
        List<int> _candidate = new List<int>();
        
        int idx = 0;
        while (idx < num)
        {
            int temp = UnityEngine.Random.Range(0, 6);
            if (_candidate.Contains(temp))
                continue;
            _candidate.Add(temp);
            idx++;
        }
        return _candidate;
    }

    public void Right()
    {
        Debug.Log("Right!!!");
        rightCount++;
        if(rightCount == maxRightCount)
        {
            rightCount = 0;
            // Shrinks by two stereopsis steps only while the result stays above 17: with a step of
            // 2, offset 22 becomes 18, but 18 stays at 18.
            if(offset - GameParam.stereopsis * 2 > 17)
            {
                offset -= GameParam.stereopsis * 2;
            }

            float distanceFloat = TreatManager.PixToDegInStero(offset + 16, 16);
            distance.text = TreatManager.DegToStringInStero(distanceFloat);
        }
    }
    public void Wrong()
    {
        // There is no upper bound: each mistake widens the gap by two steps and clears the streak.
        offset += GameParam.stereopsis * 2;
        rightCount = 0;
        wrongCount = 0;

        Debug.Log("Wrong!!!");

        float distanceFloat = TreatManager.PixToDegInStero(offset + 16, 16);
        distance.text = TreatManager.DegToStringInStero(distanceFloat);
    }
}
