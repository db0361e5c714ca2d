using UnityEngine;
using TBE.MoPub.Implementation;

public static class AdController
{
  /// <summary>
  /// Shows an interstitial when online, not premium and one is ready, then loads "Main" after the
  /// ad closes, or at once.
  /// </summary>
  public static void TryShow()
  {
    if (Device.IsConnected() && !PlayerData.premiumVersion && AdManager200.IsInterstitialReady())
    {
      AdManager200.InterstitialDismissedEvent += LoadMain;
      AdManager200.ShowInterstitial();
    }
    else
      LoadMain();
  }

  static void LoadMain()
  {
    AdManager200.InterstitialDismissedEvent -= LoadMain;
    Application.LoadLevel("Main");
  }
}
