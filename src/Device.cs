/*
 * Reads reachability and the width-to-height ratio; 1920 by 1080 gives about 1.78.
 */
using UnityEngine;

public static class Device
{
  public static bool IsConnected()
  {
    return Application.internetReachability != NetworkReachability.NotReachable;
  }

  public static float ScreenAspectRaw
  {
    get { return (float)Screen.width / Screen.height; }
  }
}
