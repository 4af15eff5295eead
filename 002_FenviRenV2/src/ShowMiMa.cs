/*
 * A child Toggle switches the input field between plain text (on) and password masking (off), and
 * the field is refocused each time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ShowMiMa : MonoBehaviour
{
  private Toggle toggle;
  private InputField input;

  private void Start()
  {
    input = GetComponent<InputField>();
    toggle = transform.Find("Toggle").GetComponent<Toggle>();
    toggle.onValueChanged.AddListener(ToggleClick);
    input.Select();
  }

  public void ToggleClick(bool isShow)
  {
    input.contentType = isShow ? InputField.ContentType.Standard : InputField.ContentType.Password;
    input.Select();
  }
}
