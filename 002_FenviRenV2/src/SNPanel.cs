/*
 * Registers this device by sending a card number, a card secret and the device identifier to
 * HttpApi.bindingDevice. Problems and the server's reply are reported through MessageBox.
 */
using UnityEngine;
using UnityEngine.UI;

public class SNPanel : MonoBehaviour
{
    public GameObject snWindow;
    public Text cardNo;
    public Text snNo;
    public Text msg;
    public Text txtUdid;
    public Button btnCancel;
    public Button btnSure;

    void Start()
    {
        txtUdid.text = Login.GetUdid();

        // For software type 2, Cancel is hidden and Sure is moved to x 0 so it stands alone.
        if (Loading.softWareType == 2)
        {
            btnCancel.gameObject.SetActive(false);
            btnSure.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -173f);
        }
    }

    void Update()
    {
    }

    // 点击确认按钮时
    public void OnSureClick()
    {

        // Checks run in the order card number, secret, then device id, and stop at the first
        // failure.
        var cNo = cardNo.text.Trim();

        if (string.IsNullOrEmpty(cNo))
        {
            MessageBox.ShowMessageBox("卡号不能为空", null, null, MessageBox.Style.OK);
            return;
        }

        var sNo = snNo.text.Trim();

        if (string.IsNullOrEmpty(sNo))
        {
            MessageBox.ShowMessageBox("卡密不能为空", null, null, MessageBox.Style.OK);
            return;
        }

        if (Login.GetUdid() == "0")
        {
            MessageBox.ShowMessageBox("机器码异常请联系管理员", null, null, MessageBox.Style.OK);
            return;
        }

        // Trim drops outer whitespace and Replace drops inner newlines, so "AB\nCD " becomes
        // "ABCD".
        var cardNoStr = cNo.Replace("\n", "");
        var snNoStr = sNo.Replace("\n", "");
        
        var ret = HttpApi.bindingDevice(cardNoStr, snNoStr, Login.GetUdid());

        var code = HashTool.RandHash(ret, "code").ToString();
        var rmsg = HashTool.RandHash(ret, "msg").ToString(); ;

        // Only code 10000 counts as success. In that case, the reply's OK button quits the
        // application.
        if (code != "10000")
        {
            MessageBox.ShowMessageBox(rmsg, null, null, MessageBox.Style.OK);
            return;
        }

        MessageBox.ShowMessageBox(rmsg, OnActiveOKClick, null, MessageBox.Style.OK);

        return;
    }

    public void OnCancelClick()
    {
        this.gameObject.SetActive(false);
    }

    public void OnActiveOKClick()
    {
        Application.Quit();
    }


}
