/*
 * Showing this panel sets Time.timeScale to 0, which freezes scaled time, and hiding it sets the
 * scale back to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TipsPanel : MonoBehaviour
{
  private void Start()
  {
  }

  private void Update()
  {
  }

  public void TreatGameRun()
  {
    gameObject.SetActive(false);
    Time.timeScale = 1f;
  }

  public void TreatGameStop()
  {
    gameObject.SetActive(true);
    Time.timeScale = 0f;
  }
}
