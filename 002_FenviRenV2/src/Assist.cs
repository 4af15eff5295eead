/*
 * Splits a string at any character of the separator string, logging and returning null if
 * splitting throws.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Assist
{
  public static string[] Split(string str, string p)
  {
    try
    {
      return str.Split(p.ToCharArray());
    }
    catch (Exception ex)
    {
      Debug.LogError(ex);
    }
    return null;
  }
}
