/*
 * Checks the start-up scene. The Loader holds until the "smigielko" pref is set, then fills its
 * bar, loads Main and stays over it for a few seconds. A ready interstitial, or no network, makes
 * it go straight away.
 */
using TBE.MoPub.Implementation;
using UnityEngine;
using Xunit;

public class BootTests
{
  [Fact]
  public void LoaderWaitsAtItsGateThenLoadsMainAndGoes()
  {
    Game.Open("Loader");
    Engine.Run(2);
    Assert.Equal("Loader", Application.loadedLevelName);

    // Setting this pref opens the Loader's gate. The two frames that follow must grow the bar past
    // a fifth of its width.
    PlayerPrefs.SetInt("smigielko", 1);
    Engine.Frame();
    Engine.Frame();
    Assert.True(Host.Find("Bar").transform.localScale.x > 0.2f);
    Engine.Run(1);
    Assert.Equal("Main", Application.loadedLevelName);
    // Main is loaded, yet the Loader is expected to stay over it for up to 3.2 more seconds.
    Assert.True(Game.Shown("Loader"));
    Engine.Run(3.2f);
    Assert.False(Game.Shown("Loader"));
  }

  [Fact]
  public void EntryAdShowsWhenOneIsReadyAndTheLoaderGoesWithIt()
  {
    Game.Reset();
    PlayerPrefs.SetInt("smigielko", 1);
    // Opened without a reset, so the pref and the ad set just before it survive.
    Game.Open("Loader", false);
    AdManager200.ReceiveInterstitial();
    Engine.Run(0.5f);
    Assert.Equal("Main", Application.loadedLevelName);
    Assert.False(Game.Shown("Loader"));
    Assert.False(AdManager200.IsInterstitialReady());
  }

  [Fact]
  public void OfflineTheLoaderGoesAtOnce()
  {
    Game.Reset();
    PlayerPrefs.SetInt("smigielko", 1);
    Host.Net(false);
    Game.Open("Loader", false);
    Engine.Run(0.5f);
    Assert.False(Game.Shown("Loader"));
  }
}
