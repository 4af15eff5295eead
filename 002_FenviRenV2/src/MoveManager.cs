/*
 * Moves a signed offset for a fusion exercise and adapts its limits to the results. Each frame,
 * Update either steps the automatic state machine or, in manual mode, changes the offset while a
 * spread or gather control is held, then converts the offset to degrees. Automatic mode follows a
 * queue of state codes built by InitQueue. Right, Wrong and the Smile methods raise or lower the
 * positive limit max_polymerization and the negative limit max_dispersed by fixed steps.
 * UseDynamicSpeed derives movement speeds from those limits. OutPutString02 builds a status line,
 * and a four-key sequence opens a monitor panel bound to this instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FenviRenV2.Engine;
using XLua;
using UnityEngine;
using UnityEngine.UI;

[LuaCallCSharp(GenFlag.No)]
public class MoveManager : MonoBehaviour
{
	public TreatManager.AdjuectData checkData;

	/// <summary>
	/// Fixed speed in offset units per second, used when enableDynamicSpeed is off and always in
	/// manual mode.
	/// </summary>
	public float speed;

	public float speed_dispersed;
	public float speed_polymerization;
	public float max_dispersed;
	public float max_polymerization;

	public float scale;
	public float scale_init;

	/// <summary>
	/// Current automatic state: 0 idle, 1 move up to the positive limit, 2 move down to the
	/// negative limit, 3 and 4 pause, 5 and 6 return to zero, 7 end of sequence.
	/// </summary>
	public int state;

	/// <summary>
	/// 1 counts results on the positive side, 2 on the negative side, and 3 picks the side from the
	/// sign of offset.
	/// </summary>
	public int model;

	public int bl_SanKai;
	public int bl_JiHe;

	public bool isContinue;
	
	public bool isMoving;

	public bool useStateQueue;
	public Queue<int> stateQueue;

	public Action OnStateEnd5;
	public Action OnStateEnd6;

	public Action OnState7;

	public int wrongCount;

	public int rt0;
	public int rt1;
	public int maxRT0;
	public int maxRT1;

	public int smile_sankai;
	public int smile_jihe;

	public float offset;

	/// <summary>
	/// Highest offset reached while moving in the positive direction; Wrong resets it to 0 for the
	/// positive side.
	/// </summary>
	public float offsetBG;

	public float offset_deg;

	public float stopTime;
	public float stopTimeCount;

	public bool isAuto;

	public bool isHandingSanKai;
	public bool isHandingJiHe;

	public bool enableKeyBoard;//允许按键控制散开/集合

	public bool enableDynamicSpeed;//允许散开/集合动态速度算法

	/// <summary>
	/// Keys that must be pressed in this order to open the monitor panel; pwdStep counts how many
	/// have been matched.
	/// </summary>
	private List<KeyCode> pwd = new List<KeyCode>() { KeyCode.Alpha8, KeyCode.Alpha6, KeyCode.Alpha0, KeyCode.Alpha1 };
	private int pwdStep = 0;
	private GameObject debuggerPanel;

	public float fusionVisualSet;

	public float fusionOpticDispersion;

	public bool pause = false;

	private string textSpread;
	private string textGather;
	private string textSpreadOrGather;
	private string textManualMode;
	private string textAutoMode;
	private string textNearing;
	private string textParting;
	private string str08;
	private string str09;

	void Awake()
	{
		Application.targetFrameRate = 60;

		this.checkData = TreatManager.AdjustSetting("fusioncheck");

		this.rt0 = 0;
		this.rt1 = 0;
		this.maxRT0 = 3;
		this.maxRT1 = 3;
		this.speed = 20f;
		this.max_dispersed = checkData.dispersed;
		this.max_polymerization = checkData.polymerization;
		this.scale_init = 1f;
		this.scale = 1f;

		this.fusionVisualSet = GameParam.fusionVisualSet;
		this.fusionOpticDispersion = GameParam.fusionOpticDispersion;

		// The object starts in automatic mode but in state 0, so nothing moves until ButtonAuto
		// sets state 1.
		this.isAuto = true;
		this.isHandingSanKai = false;
		this.isHandingJiHe = false;
		this.isMoving = false;
		this.enableKeyBoard = false;

		this.wrongCount = 0;
		this.stopTimeCount = 0f;
		this.state = 0;
		this.offset = 0f;
		this.offsetBG = 0f;

		pause = false;

		model = 3;

		bl_SanKai = GameParam.bl_SanKai;
		bl_JiHe = GameParam.bl_JiHe;

		//实例化队列
		InitQueue();

		OnState7 = null;
	}

	void Start()
	{
		textSpread = TipsController.Text("散开");
		textGather = TipsController.Text("集合");
		textSpreadOrGather = TipsController.Text("散开/集合");
		textManualMode = TipsController.Text("当前:手动模式");
		textAutoMode = TipsController.Text("当前:自动模式");
		textNearing = TipsController.Text("正在靠近");
		textParting = TipsController.Text("正在分开");

		enableDynamicSpeed = true;

		// Start sets enableDynamicSpeed to true just above, so speeds are always derived from the
		// limits loaded in Awake.
		if (enableDynamicSpeed)
		{
			UseDynamicSpeed();
		}
	}
	
	void Update()
	{
		// Key sequence input is read before the pause check, so the panel can be opened while
		// paused.
		GetPwdInput();

		if (this.pause)
		{
			return;
		}

		if (this.enableKeyBoard)
		{
			if (Input.GetKeyDown(KeyCode.UpArrow))
			{
				BtnSanKaiDown();
			}
			if (Input.GetKeyUp(KeyCode.UpArrow))
			{
				BtnSanKaiUp();
			}
			if (Input.GetKeyDown(KeyCode.DownArrow))
			{
				BtnJiHeDown();
			}
			if (Input.GetKeyUp(KeyCode.DownArrow))
			{
				BtnJiHeUp();
			}
		}

		// Only automatic mode uses the state machine. In manual mode the offset moves at the fixed
		// speed, and holding both controls moves it up and down by equal amounts in the same
		// frame.
		if (this.isAuto)
		{
			switch (this.state)
			{
				case 0:
					State0();
					break;
				case 1:
					State1();
					break;
				case 2:
					State2();
					break;
				case 3:
					State3();
					break;
				case 4:
					State4();
					break;
				case 5:
					State5();
					break;
				case 6:
					State6();
					break;
				case 7:
					State7();
					break;
			}
		}
		else
		{
			if (isHandingSanKai)
			{
				this.offset += Time.deltaTime * speed;
				isMoving = true;
				if (offsetBG <= offset)
				{
					offsetBG = offset;
				}
			}

			if (isHandingJiHe)
			{
				this.offset -= Time.deltaTime * speed;
				isMoving = true;
			}

			if(!isHandingSanKai && !isHandingJiHe)
            {
				isMoving = false;
            }
		}

		this.offset_deg = TreatManager.PixToDegInFusion(this.offset);
	}

	public void State0()
	{ 
		this.isMoving = false;
	}

	public void State1()
	{
		// The target scales with scale, so at scale 1 and max_polymerization 100 this phase ends
		// once offset reaches 100.
		if (this.offset >= (this.max_polymerization * this.scale))
		{
			this.stopTimeCount = 0f;
			// The queue always ends with 7 and only state 7 checks its Count, so the Dequeue calls
			// in states 1 to 6 take entries that InitQueue has already placed.
			this.state = stateQueue.Dequeue();

			return;
		}


		if (enableDynamicSpeed)
		{
			this.offset += this.speed_polymerization * Time.deltaTime;
		}
		else
		{
			this.offset += this.speed * Time.deltaTime;
		}

		if (this.offsetBG <= this.offset)
		{
			this.offsetBG = this.offset;
		}
		this.isMoving = true;
	}

	public void State2()
	{
		// Mirrors State1 on the negative side: the phase ends once offset reaches -max_dispersed
		// times scale.
		if (this.offset <= (-max_dispersed * this.scale))
		{
			this.stopTimeCount = 0f;
			this.state = stateQueue.Dequeue();

			return;
		}

		if (enableDynamicSpeed)
		{
			this.offset -= this.speed_dispersed * Time.deltaTime;

		}
		else
		{
			this.offset -= this.speed * Time.deltaTime;
		}

		this.isMoving = true;
    }

	public void State3()
	{
		// With stopTime 0, the pause ends on its first frame.
		if (this.stopTimeCount >= this.stopTime)
		{
			
			this.stopTimeCount = 0f;
			this.state = stateQueue.Dequeue();
			return;
		}

		this.stopTimeCount += Time.deltaTime;

		this.isMoving = false;
	}

	public void State4()
	{ 
		if (this.stopTimeCount >= this.stopTime)
		{
			this.stopTimeCount = 0f;
			this.state = stateQueue.Dequeue();

			return;
		}

		this.stopTimeCount += Time.deltaTime;
		this.isMoving = false;
	}

	public void State5()//move to zero
	{
		// The offset moves down until it passes zero, is snapped to exactly 0, and the finished
		// return is counted toward SmileSanKai.
		if (this.offset < 0f)
		{
			this.offset = 0f;

			if (null != OnStateEnd5)
			{
				OnStateEnd5();
			}
			
			SmileSanKai();

			this.state = stateQueue.Dequeue();
			return;
		}

		if (enableDynamicSpeed)
		{
			this.offset -= this.speed_polymerization * Time.deltaTime;
		}
		else
		{
			this.offset -= this.speed * Time.deltaTime;
		}

		this.isMoving = true;
	}

	public void State6()//move to zero
	{
		// Mirrors State5 from the negative side: the offset rises past zero, is snapped to 0, and
		// the return is counted by SmileJiHe.
		if (this.offset > 0f)
		{
			this.offset = 0f;

			if (null != OnStateEnd6)
			{
				OnStateEnd6();
			}
			
			SmileJiHe();

			this.state = stateQueue.Dequeue();
			return;
		}

		if (enableDynamicSpeed)
		{
			this.offset += this.speed_dispersed * Time.deltaTime;
		}
		else
		{
			this.offset += this.speed * Time.deltaTime;
		}

		this.isMoving = true;
	}

	public void State7()
	{
		isMoving = false;

		if (null != OnState7)
		{
			OnState7();
		}

        // With isContinue false, the queue is empty once 7 has been taken, so state stays 7 and
        // OnState7 runs again every frame until ButtonAuto rebuilds the queue.
        if (isContinue) InitQueue();
		if (stateQueue.Count > 0) state = stateQueue.Dequeue();
	}

	//实例化队列
	public void InitQueue()
	{
		stateQueue = new Queue<int>();

		// Each spread repetition queues move up, pause, return, pause (1 3 5 3), and each gather
		// repetition queues 2 4 6 4. For example, bl_SanKai 1 and bl_JiHe 1 give 1 3 5 3 2 4 6 4
		// 7.
		for (int i = 0; i < this.bl_SanKai; i++)
		{
			this.stateQueue.Enqueue(1);
			this.stateQueue.Enqueue(3);
			this.stateQueue.Enqueue(5);
			this.stateQueue.Enqueue(3);
		}

		for (int j = 0; j < this.bl_JiHe; j++)
		{
			this.stateQueue.Enqueue(2);
			this.stateQueue.Enqueue(4);
			this.stateQueue.Enqueue(6);
			this.stateQueue.Enqueue(4);
		}

		this.stateQueue.Enqueue(7);
	}

	public void BtnSanKaiDown()
	{
		// Pressing either control leaves automatic mode; only ButtonReset or ButtonAuto turn it
		// back on.
		isAuto = false;
		isHandingSanKai = true;
	}

	public void BtnSanKaiUp()
	{
		isHandingSanKai = false;
	}

	public void BtnJiHeDown()
	{
		isAuto = false;
		isHandingJiHe = true;
	}

	public void BtnJiHeUp()
	{
		isHandingJiHe = false;
	}

	public void ButtonReset()
	{
		this.isAuto = true;

		// Any new limit is read from the current state and offset, so it must be taken before the
		// offset is cleared below.
		this.SetMaxValueCurrent();

		this.offset = 0f;
		this.offsetBG = 0f;
	}

	public void ButtonAuto()
	{
		this.offset = 0f;
		this.offsetBG = 0f;
		// A finished run (continuation off) has emptied the queue; a new run needs a new one.
		if (stateQueue.Count == 0) InitQueue();
		// State 1 is entered directly without taking the queue head. When the head is also 1, that
		// entry ends on its next frame, because offset is already at the limit by then.
		this.state = 1;

		this.isAuto = true;
	}

	public void Right()
	{
		Debug.Log("Right!!!");

		if (this.model == 1)
		{
			this.rt0++;
		}
		if (this.model == 2)
		{
			this.rt1++;
		}
		// In model 3 the side comes from the sign of offset, so an offset of exactly 0 counts
		// toward neither side.
		if (model == 3)
		{
			if (this.offset > 0f)
			{
				this.rt0++;
			}
			if (this.offset < 0f)
			{
				this.rt1++;
			}
		}

		// Every third success on a side widens that side's limit by one step. For example, three
		// positive-side successes add fusionOpticDispersion to max_polymerization and reset rt0 to
		// 0.
		if (this.rt0 == this.maxRT0)
		{
			this.max_polymerization += this.fusionOpticDispersion;
			this.rt0 = 0;
		}

		if (this.rt1 == this.maxRT1)
		{
			this.max_dispersed += this.fusionVisualSet;
			this.rt1 = 0;
		}
	}

	public void RightSankai()
    {

		Debug.Log("Right!!!");

		this.rt0++;
		

		if (this.rt0 == this.maxRT0)
		{
			this.max_polymerization += this.fusionOpticDispersion;
			this.rt0 = 0;
		}
	}

	public void RightJiHe()
	{
		this.rt1++;

		if (this.rt1 == this.maxRT1)
		{
			this.max_dispersed += this.fusionVisualSet;
			this.rt1 = 0;
		}
	}

	public void SmileSanKai()
	{
		Debug.Log("SmileSanKai!!!");

		smile_sankai++;

		// Every fifth completed return from the positive side widens max_polymerization by one
		// step.
		if (this.smile_sankai == 5)
		{
			this.max_polymerization += this.fusionOpticDispersion;
			this.smile_sankai = 0;
		}
	}

	public void SmileJiHe()
	{
		Debug.Log("SmileJiHe!!!");

		smile_jihe++;

		if (this.smile_jihe == 5)
		{
			this.max_dispersed += this.fusionVisualSet;
			this.smile_jihe = 0;
		}
	}

	public void Wrong()
	{
		Debug.Log("Wrong!!!");

		if (this.model == 1)
		{ 
			// A failure shrinks the limit on that side by one step, with a floor of 5. For
			// example, 8 minus a step of 5 gives 3, which is raised to 5.
			this.max_polymerization -= this.fusionOpticDispersion;
			if (this.max_polymerization < 5)
			{
				this.max_polymerization = 5;
			}
			this.rt0 = 0;

			this.offsetBG = 0f;
		}

		if (this.model == 2)
		{
			this.max_dispersed -= this.fusionVisualSet;
			if (this.max_dispersed < 5)
			{
				this.max_dispersed = 5;
			}
			this.rt1 = 1;
		}

		if (this.model == 3)
		{
			if (this.offset > 0f)
			{
				this.max_polymerization -= this.fusionOpticDispersion;
				if (this.max_polymerization < 5)
				{
					this.max_polymerization = 5;
				}
				this.rt0 = 0;

				this.offsetBG = 0f;
			}

			if (this.offset < 0f)
			{
				this.max_dispersed -= this.fusionVisualSet;
				if (this.max_dispersed < 5)
				{
					this.max_dispersed = 5;
				}
				this.rt1 = 0;
			}

		}
	}

	public void ResizeByUI()
	{
		// Limits and step sizes are converted from pixels to positions with the same function, so
		// they stay in one unit.
		this.max_dispersed = TreatManager.MathDistance_PixToPos(this.max_dispersed);
		this.max_polymerization = TreatManager.MathDistance_PixToPos(this.max_polymerization);
		this.fusionVisualSet = TreatManager.MathDistance_PixToPos(this.fusionVisualSet);
		this.fusionOpticDispersion = TreatManager.MathDistance_PixToPos(this.fusionOpticDispersion);
	}

	public void GetPwdInput()
	{
		if (Input.anyKeyDown)
		{
			Debug.Log("anyKey input!!!");

			// Any key that does not match the expected one, arrow keys included, restarts the
			// sequence from the first key.
			if (Input.GetKeyDown(this.pwd[this.pwdStep]))
			{
				this.pwdStep++;

				if (this.pwdStep == this.pwd.Count)
				{
					Debug.Log("PWD PASS!!!");
					this.pwdStep = 0;
					LoadDebuggerPanel();
				}
				else
				{
					Debug.Log("PWD RIGHT!!!");
				}
			}
			else
			{
				this.pwdStep = 0;

				Debug.Log("PWD WRONG!!!");
			}

		}
	}

	public void LoadDebuggerPanel()
	{
		// The panel is created once and then cached; later sequences only show it again.
		if (debuggerPanel == null)
		{
			var UIFrame = GameObject.Find("UIFrame");
			var obj = GameObject.Instantiate<GameObject>(BundleUnit.LoadBundle<GameObject>("Assets/Res/Prefabs/Components/FusionMonitor.prefab"));
			obj.transform.SetParent(UIFrame.transform);
			obj.transform.SetAsLastSibling();

			var rect = obj.GetComponent<RectTransform>();
			rect.anchoredPosition = new Vector2(-235f, -540f);
			rect.sizeDelta = new Vector2(480, 1080);
			rect.localScale = new Vector3(1f, 1f, 1f);

			var fusionMonitor = obj.GetComponent<FusionMonitor>();
			fusionMonitor.move = this;

			obj.SetActive(true);
			debuggerPanel = obj;
		}
		else
		{
			debuggerPanel.SetActive(true);
		}
	}

	public string OutPutString01()
	{
		return OutPutString02();
	}

	public string OutPutString02()
    {
		if (this.pause)
		{
			return TipsController.Text("暂停中");
		}

		var str = new System.Text.StringBuilder();

		if (this.isAuto)
		{
			str.Append(textAutoMode);

			str.Append(",");

			// In auto mode the side label comes from the sign alone, so offset 0 is labelled as
			// spread. States 1 and 2 add the moving-apart text, and states 5 and 6 add the nearing
			// text.
			if (this.offset >= 0)
			{
				str.Append(textSpread);
			}
			else
			{
				str.Append(textGather);
			}

			if (this.state == 1 || state == 2)
            {
				str.Append(",");
				str.Append(textParting);
			}

			if (this.state == 5 || state == 6)
			{
				str.Append(",");
				str.Append(textNearing);
			}

		}
		else
		{
			str.Append(textManualMode);

			// In manual mode the movement text depends on the side. On the positive side, holding
			// spread moves apart; on the negative side, holding spread moves toward zero. At
			// offset 0 only the mode label is shown.
			if (this.offset > 0)
			{
				str.Append(",");
				str.Append(textSpread);

				if (this.isHandingSanKai)
				{
					str.Append(",");
					str.Append(textParting);
				}

				if (this.isHandingJiHe)
				{
					str.Append(",");
					str.Append(textNearing);
				}
			}

			if (this.offset < 0)
			{
				str.Append(",");
				str.Append(textGather);

				if (this.isHandingSanKai)
				{
					str.Append(",");
					str.Append(textNearing);
				}

				if (this.isHandingJiHe)
				{
					str.Append(",");
					str.Append(textParting);
				}
			}
		}

		str.Append(" ");
		// The angle computed in Update is shown with one decimal and a degree sign.
		str.Append(this.offset_deg.ToString("F1"));
		str.Append("°");

		return str.ToString();
	}


	public void InitMaxValue()
	{
		// Restores both limits from the loaded settings and clears the success and failure
		// counters.
		this.max_dispersed = this.checkData.dispersed * this.scale_init;
		this.max_polymerization = this.checkData.polymerization * this.scale_init;

		this.rt0 = 0;
		this.rt1 = 0;

		this.wrongCount = 0;
	}

	public void SetMaxValueCurrent()
	{
		smile_sankai = 0;
		smile_jihe = 0;

		// During a positive-side phase, the current distance becomes the new limit when it lies
		// between one step and the existing limit. A distance beyond the limit divides the limit
		// by scale instead. A distance under one step returns early, which also skips the speed
		// update below.
		if (this.state == 1 || state == 5)
		{
			if (Mathf.Abs(this.offset) < GameParam.fusionOpticDispersion)
            {
				return;
            }

			if (Mathf.Abs(this.offset) > this.max_polymerization)
			{
				this.max_polymerization /= this.scale;
			}
			else
			{
				this.max_polymerization = Mathf.Abs(this.offset);
			}
		}

		if (this.state == 2 || state == 6)
		{
			if (Mathf.Abs(this.offset) < GameParam.fusionVisualSet)
			{
				return;
			}

			if (Mathf.Abs(this.offset) > this.max_dispersed)
			{
				this.max_dispersed /= this.scale;
			}
			else
			{
				this.max_dispersed = Mathf.Abs(this.offset);
			}
		}

		if (enableDynamicSpeed)
		{
			UseDynamicSpeed();
		}
	}

	private void UseDynamicSpeed()
	{
		// Speed is the limit divided by 3 + 7 × limit / 500, so the factor is the number of
		// seconds one pass takes. For example, a limit of 500 gives factor 10 and speed 50 per
		// second; a limit of 100 gives factor 4.4 and speed about 22.7.
		float R_dispersed = max_dispersed / 500f;
		float speedFactor_dispersed = 3f + (7f * R_dispersed);
		speed_dispersed = max_dispersed / speedFactor_dispersed;

		float R_polymerization = max_polymerization / 500f;
		float speedFactor_polymerization = 3f + (7f * R_polymerization);
		speed_polymerization = max_polymerization / speedFactor_polymerization;

		Debug.Log("speed_dispersed      : " + speed_dispersed.ToString());
		Debug.Log("speed_polymerization : " + speed_polymerization.ToString());
	}



}
