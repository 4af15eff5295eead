using UnityEngine;

public class BgToScreen : MonoBehaviour
{
  private Transform tran;
  private Vector3 sceneScale;
  private float rateX;
  private float rateY;

  /// <summary>
  /// Scales against a 1920x1080 reference. At 1280x720 both rates are 0.667. The scale set in
  /// the scene is kept from the first enable, so enabling again does not multiply it again.
  /// </summary>
  private void OnEnable()
  {
    if (tran == null)
    {
      tran = transform;
      sceneScale = tran.localScale;
    }
    rateX = Screen.width / 1920f;
    rateY = Screen.height / 1080f;
    tran.localScale = new Vector3(sceneScale.x * rateX, sceneScale.y * rateY, 1f);
  }
}
