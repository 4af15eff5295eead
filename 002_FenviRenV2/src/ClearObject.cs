/*
 * Destroys every child of a given transform, or one game object, through Unity's deferred Destroy.
 */
using System;
using UnityEngine;

public class ClearObject : MonoBehaviour
{
  public static void ClearAll(Transform parent)
  {
    foreach (Transform child in parent)
      UnityEngine.Object.Destroy(child.gameObject);
  }

  public static void Destroy(GameObject game)
  {
    UnityEngine.Object.Destroy(game);
  }
}
