/*
 * Awake stores the instance in the static toast field and takes the first child as the toast
 * template, plus the loading panel and its label. Run shows a cloned message that tweens and then
 * destroys itself. Update animates dots on the loading label.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Toast : MonoBehaviour
{
  private int count = 3;
  private GameObject toastTemplate;
  public static Toast toast;
  private GameObject loadingPanel;
  private Text tex;
  private int curCount;
  private float timedel;
  private string last = "";

  private void Awake()
  {
    toast = this;
    toastTemplate = transform.GetChild(0).gameObject;
    loadingPanel = transform.Find("loadingPanel").gameObject;
    tex = loadingPanel.transform.Find("Text").GetComponent<Text>();
  }

  /// <summary>
  /// The clone moves to local Y 0 over Time seconds and is then destroyed. The parameter named Time
  /// hides UnityEngine.Time inside this method.
  /// </summary>
  public void Run(string str = "消息提示", float Time = 1.5f)
  {
    GameObject addObj = Instantiate(toastTemplate);
    addObj.transform.GetChild(0).GetComponent<Text>().text = str;
    addObj.transform.SetParent(transform, false);
    addObj.SetActive(true);
    addObj.transform.DOLocalMoveY(0f, Time).OnComplete(() =>
    {
      Destroy(addObj.gameObject);
    });
  }

  public void ShowLoadingWin()
  {
    loadingPanel.SetActive(true);
  }

  public void CloseLoadingWin()
  {
    if (!(loadingPanel != null))
      return;
    loadingPanel.SetActive(false);
  }

  private void Update()
  {
    // Adds one dot every 0.5 s up to three dots, then resets on the next frame. After that the
    // label runs through one, two and three dots again.
    if (curCount < count)
    {
      timedel += Time.deltaTime;
      if (timedel <= 0.5)
        return;
      timedel = 0.0f;
      ++curCount;
      last += "。";
      tex.text = "正在努力加载中" + last;
    }
    else
    {
      curCount = 0;
      last = "";
    }
  }
}
