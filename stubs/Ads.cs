// Stand-in for the ad library (interstitial ads). Nothing is downloaded: no interstitial is ready
// until one arrives from a test or from the example's `ad` command; a shown ad prints and is
// dismissed at once.
using System;

namespace TBE.MoPubLib
{
  public class AdManagerBase<T>
  {
    public static void IncrementGameCounter()
    {
      TBE.MoPub.Implementation.AdManager200.gameCounter++;
      Console.WriteLine("[ads] game counter " + TBE.MoPub.Implementation.AdManager200.gameCounter);
    }
  }
}

namespace TBE.MoPub.Implementation
{
  public class AdManager200 : TBE.MoPubLib.AdManagerBase<AdManager200>
  {
    public static AdManager200 Instance = new AdManager200();
    public static int gameCounter;
    static bool interstitialReady;

    public static event Action InterstitialDismissedEvent, InterstitialReceiveFailedEvent, InterstitialReceivedEvent;

    public bool AdsEnabled = true;

    public void Init()
    {
      Console.WriteLine("[ads] ad library started");
    }

    /// <summary>An interstitial arrives (from a test or from the example's `ad` command).</summary>
    public static void ReceiveInterstitial()
    {
      interstitialReady = true;
      InterstitialReceivedEvent?.Invoke();
    }

    public static bool IsInterstitialReady()
    {
      return interstitialReady;
    }

    public static void ShowEntryAd()
    {
      ShowInterstitial();
    }

    public static void ShowInterstitial()
    {
      interstitialReady = false;
      Console.WriteLine("[ads] interstitial shown, then dismissed");
      InterstitialDismissedEvent?.Invoke();
    }
  }
}
