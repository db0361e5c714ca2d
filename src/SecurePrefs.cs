/*
 * Passes string reads and writes straight to PlayerPrefs by key.
 */
using UnityEngine;

public static class SecurePrefs
{
  public static string GetString(string key)
  {
    return PlayerPrefs.GetString(key);
  }

  public static void SetString(string key, string value)
  {
    PlayerPrefs.SetString(key, value);
  }
}
