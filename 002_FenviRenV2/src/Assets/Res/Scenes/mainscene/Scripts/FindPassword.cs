/*
 * Runs a three-panel password reset. Panel 1 takes an account, a phone number and an SMS code. Its
 * code button asks the server to send a code and starts a 60-second countdown that Update runs.
 * Next1 checks the panel 1 entries by format only, then saves the code and account. Panel 2 takes
 * the new password twice, checks it, and sends phone, saved code, account and password to the
 * server in one request; success switches to panel 3. OnEnable returns the view to panel 1
 * whenever the object is enabled.
 */
using FenviRenV2.Engine;
using System;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Res.Scenes.mainscene.Scripts
{
  public class FindPassword : MonoBehaviour
  {
    private Transform BackGroupPlanl1;
    private Transform BackGroupPlanl2;
    private Transform BackGroupPlanl3;
    private InputField Phone;
    private InputField InputCode;
    private InputField InputZhangHao;
    private Button GetCode;
    private Text GetCodeText;
    private Button Next1;
    private InputField AccountInput;
    private InputField passwordInput;
    private InputField passwordComfireInput;
    private Button Next2;
    /// <summary>
    /// 0 means idle and 1 means the resend countdown is running; Update acts only on 1.
    /// </summary>
    public int send_vcode_state = 0;
    /// <summary>
    /// Filled by Next1 and sent by Next2, so Next2 uses the code and account that passed Next1's
    /// checks.
    /// </summary>
    public string validate_code = string.Empty;
    public string str_ZhangHao = string.Empty;
    /// <summary>
    /// Seconds left before the code button works again; reset to 60 on each send and when the
    /// countdown ends.
    /// </summary>
    public float send_vcode_sec = 60f;

    /// <summary>
    /// Panels and controls are found by child path, so renaming any of these children makes Find
    /// return null and the lookups here throw.
    /// </summary>
    public void Awake()
    {
      this.BackGroupPlanl1 = this.transform.Find("BackGroup1");
      this.BackGroupPlanl2 = this.transform.Find("BackGroup2");
      this.BackGroupPlanl3 = this.transform.Find("BackGroup3");
      this.Phone = this.BackGroupPlanl1.transform.Find("Phone").GetComponent<InputField>();
      this.InputCode = this.BackGroupPlanl1.transform.Find("InputCode").GetComponent<InputField>();
      this.InputZhangHao = this.BackGroupPlanl1.transform.Find("zhanghao").GetComponent<InputField>();
      this.GetCode = this.BackGroupPlanl1.transform.Find("GetCode").GetComponent<Button>();
      this.GetCodeText = this.BackGroupPlanl1.transform.Find("GetCode/Text").GetComponent<Text>();
      this.Next1 = this.BackGroupPlanl1.transform.Find("Next1").GetComponent<Button>();
      this.passwordInput = this.BackGroupPlanl2.transform.Find("Password").GetComponent<InputField>();
      this.passwordComfireInput = this.BackGroupPlanl2.transform.Find("ConfirmPassword").GetComponent<InputField>();
      this.Next2 = this.BackGroupPlanl2.transform.Find("Next2").GetComponent<Button>();
      this.GetCode.onClick.AddListener(this.GetCode_OnClick);
      this.Next1.onClick.AddListener(this.Next1_OnClick);
      this.Next2.onClick.AddListener(this.Next2_OnClick);
    }

    public void OnEnable()
    {
      Debug.Log("FindPassword OnEnable");
      this.BackGroupPlanl1.gameObject.SetActive(true);
      this.BackGroupPlanl2.gameObject.SetActive(false);
      this.BackGroupPlanl3.gameObject.SetActive(false);
    }

    public void Update()
    {
      if (this.send_vcode_state != 1)
        return;
      // Convert.ToInt32 rounds to nearest, so 59.6 seconds shows as 60. Once the value drops to 0
      // or below, the else branch re-enables the button and resets the timer.
      if (this.send_vcode_sec > 0.0)
      {
        this.send_vcode_sec -= Time.deltaTime;
        this.GetCodeText.text = Convert.ToInt32(this.send_vcode_sec).ToString() + "秒";
      }
      else
      {
        this.GetCode.enabled = true;
        this.GetCodeText.text = "";
        this.send_vcode_state = 0;
        this.send_vcode_sec = 60f;
      }
    }

    public void GetCode_OnClick()
    {
      string phone = this.Phone.text;
      string account = this.InputZhangHao.text;
      // The account is checked first, then the phone for being empty, then against the mobile
      // pattern in MainScenceStatics.
      if (string.IsNullOrEmpty(account))
      {
        MessageBox.ShowMessageBox("提示：请输入账号！", (MessageBox.CB) null, (MessageBox.CB) null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
      }
      else
      {
        if (string.IsNullOrEmpty(phone))
        {
          MessageBox.ShowMessageBox("提示：请输入手机号码！", (MessageBox.CB) null, (MessageBox.CB) null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
          return;
        }
        if (!Regex.IsMatch(phone, MainScenceStatics.reg_mobile))
        {
          MessageBox.ShowMessageBox("提示：请输入正确的手机号码！", (MessageBox.CB) null, (MessageBox.CB) null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
          return;
        }
        // The request takes the phone, the literal 1 and the account; only a "code" of "10000" in
        // the result shows the sent message.
        if (HttpApi.mobileValidCode(phone, 1, account)["code"].ToString() == "10000")
          MessageBox.ShowMessageBox("提示：验证码已发送", (MessageBox.CB) null, (MessageBox.CB) null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
        else
          MessageBox.ShowMessageBox("提示：验证码发送失败", (MessageBox.CB) null, (MessageBox.CB) null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
        // The countdown starts after either message, so a failed send still locks the button for
        // 60 seconds.
        this.send_vcode_state = 1;
        this.send_vcode_sec = 60f;
        this.GetCode.enabled = false;
      }
    }

    /// <summary>
    /// No server call is made here; the code first reaches the server in Next2.
    /// </summary>
    public void Next1_OnClick()
    {
      if (string.IsNullOrEmpty(this.InputCode.text))
      {
        MessageBox.ShowMessageBox("提示：请填写验证码！", (MessageBox.CB) null, (MessageBox.CB) null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
      }
      else
      {
        if (string.IsNullOrEmpty(this.InputZhangHao.text))
        {
          MessageBox.ShowMessageBox("提示：请填写账号！", (MessageBox.CB) null, (MessageBox.CB) null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
          return;
        }
        if (!Regex.IsMatch(this.InputCode.text, MainScenceStatics.reg_num6))
        {
          MessageBox.ShowMessageBox("提示：验证码格式不正确！", (MessageBox.CB) null, (MessageBox.CB) null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
          return;
        }
        this.validate_code = this.InputCode.text;
        this.str_ZhangHao = this.InputZhangHao.text;
        this.BackGroupPlanl2.gameObject.SetActive(true);
        this.BackGroupPlanl1.gameObject.SetActive(false);
      }
    }

    public void Next2_OnClick()
    {
      // The phone is read again from panel 1's field here; Next1 does not save it.
      string phone = this.Phone.text;
      string password = this.passwordInput.text;
      string confirmPassword = this.passwordComfireInput.text;
      if (string.IsNullOrEmpty(password))
      {
        MessageBox.ShowMessageBox("提示：请输入新密码!", (MessageBox.CB) null, (MessageBox.CB) null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
      }
      else
      {
        // Lengths 6 to 15 inclusive pass: 5 characters are rejected and 15 are accepted. The
        // confirmation gets the same checks before the two are compared.
        if (password.Length < 6 || password.Length > 15)
        {
          MessageBox.ShowMessageBox("提示：密码长度在6到15位", (MessageBox.CB) null, (MessageBox.CB) null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
          return;
        }
        if (string.IsNullOrEmpty(confirmPassword))
        {
          MessageBox.ShowMessageBox("提示：请输入确认密码！", (MessageBox.CB) null, (MessageBox.CB) null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
          return;
        }
        if (confirmPassword.Length < 6 || confirmPassword.Length > 15)
        {
          MessageBox.ShowMessageBox("提示：密码长度在6到15位", (MessageBox.CB) null, (MessageBox.CB) null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
          return;
        }
        if (password != confirmPassword)
        {
          MessageBox.ShowMessageBox("提示：两次密码输入不相同！", (MessageBox.CB) null, (MessageBox.CB) null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
          return;
        }
        Hashtable response = HttpApi.FindPassword(new Hashtable()
        {
          {
            "mobile",
            phone
          },
          {
            "code",
            this.validate_code
          },
          {
            "userName",
            this.str_ZhangHao
          },
          {
            "password",
            password
          },
          {
            "confirmPassword",
            confirmPassword
          }
        });
        // On any code other than "10000", the server's msg text is shown as is and panel 2 stays
        // open.
        string code = HashTool.RandHash(response, "code").ToString();
        string msg = HashTool.RandHash(response, "msg").ToString();
        if (code == "10000")
        {
          this.BackGroupPlanl3.gameObject.SetActive(true);
          this.BackGroupPlanl2.gameObject.SetActive(false);
        }
        else
          MessageBox.ShowMessageBox(msg, (MessageBox.CB) null, (MessageBox.CB) null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
      }
    }
  }
}
