/*
 * Drives the main menu's unlock slider, the store page, the sign-in popup and leaderboard
 * reporting through the test host. Billing and sign-in activity is checked through the log lines
 * that Game.Output captures. The store tests call OpenStore first, which opens Main, advances one
 * frame and taps ButtonUnlock. Billing.paid and Host.Net decide whether a purchase goes through or
 * turns into a sign-in request.
 */
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

public class StoreTests
{
  static void OpenStore()
  {
    Game.Open("Main");
    Engine.Frame();
    Host.Touch("ButtonUnlock");
  }

  static string Slide(float x)
  {
    // Returns only the log text produced by this one drag, so earlier output cannot satisfy an
    // assertion.
    return Game.Output(() => Host.Drag("UnlockSlider", x));
  }

  [Fact]
  public void UnlockFiresOncePastNinetyPercentAndAgainAfterThreeSeconds()
  {
    OpenStore();
    Assert.DoesNotContain("purchase", Slide(900));
    // After a short drag and two seconds, the slider is expected back at its rest position of -1.
    Engine.Run(2);
    Assert.Equal(-1, Host.Find("UnlockSlider").transform.localPosition.x);
    Assert.Contains("[billing] purchase premium_unlock", Slide(1280));
    // A second full drag right away must not buy again, while the same drag three seconds later
    // does.
    Assert.DoesNotContain("purchase", Slide(1280));
    Engine.Run(3);
    Assert.Contains("[billing] purchase premium_unlock", Slide(1280));
    // Billing.paid is left false, so neither the purchase nor the restore unlocks premium.
    Assert.False(PlayerData.premiumVersion);
    Assert.True(Game.Shown("StorePage"));
    Assert.Contains("[billing] restore", Game.Output(() => Host.Touch("StoreRestore")));
    Assert.False(PlayerData.premiumVersion);
  }

  [Fact]
  public void OfflineUnlockAsksForSignIn()
  {
    OpenStore();
    Host.Net(false);
    var output = Slide(1280);
    Assert.Contains("[play games] signing in", output);
    Assert.DoesNotContain("[billing] purchase", output);
  }

  [Fact]
  public void ConfirmedPurchaseUnlocksPremiumClosesTheStoreAndHidesUnlock()
  {
    OpenStore();
    Billing.paid = true;
    Slide(1280);
    Assert.True(PlayerData.premiumVersion);
    Assert.False(Game.Shown("StorePage"));
    Assert.False(Game.Shown("ButtonUnlock"));
  }

  [Fact]
  public void FirstSignInShowsThePopupOnceAndCopiesTheName()
  {
    Game.Open("Main");
    Assert.True(Game.Shown("SignInPopup"));
    // One frame completes the sign-in, which closes the popup and copies the service's name into
    // PlayerData.
    Engine.Frame();
    Assert.False(Game.Shown("SignInPopup"));
    Assert.Equal("Player", PlayerData.name);
    Assert.True(PlayerData.loggedWithGameService);

    Game.Reset(false);
    // After the restart, the popup stays hidden and the saved sign-in flag is still set.
    Game.Open("Main", false);
    Assert.False(Game.Shown("SignInPopup"));
    Assert.True(PlayerData.loggedWithGameService);
  }

  [Fact]
  public void SignInPopupContinueSignsInAndCancelSignsOut()
  {
    Game.Open("Main");
    Engine.Frame();
    PopupGPS.Show();
    Host.Touch("SignInCancel");
    Assert.False(PlayGameServices.isSignedIn());
    Assert.False(Game.Shown("SignInPopup"));
    PopupGPS.Show();
    Host.Touch("SignInContinue");
    Assert.True(PlayGameServices.isSignedIn());
    Assert.False(Game.Shown("SignInPopup"));
  }

  [Fact]
  public void TimesGoToTheTracksBestLapBoardAndFastLapsEarnTheirAchievement()
  {
    Game.Reset();
    // This time is reported before sign-in, so it is not recorded.
    GameServices.ReportTimes(new TrackInfo(TrackInfo.Track.Monza), 100, 300);
    Assert.Empty(PlayGameServices.scores);
    PlayGameServices.authenticate();
    Engine.Frame();
    // Times are posted in milliseconds, so 120.5 s becomes 120500. Reversed tracks use their own
    // boards, and the Test track posts nothing.
    GameServices.ReportTimes(new TrackInfo(TrackInfo.Track.Monza, true), 120.5f, 300);
    GameServices.ReportTimes(new TrackInfo(TrackInfo.Track.Canyon), 75, 300);
    GameServices.ReportTimes(new TrackInfo(TrackInfo.Track.Canyon, true), 70, 300, false);
    GameServices.ReportTimes(new TrackInfo(TrackInfo.Track.Test), 50, 300);
    GameServices.ReportAchiev(GameServices.AchievID.AllColors);
    Assert.Equal(new[] { "LEADERBOARD_ID_BESTLAP_AZNOM=120500", "LEADERBOARD_ID_BESTLAP_CANYON=75000", "LEADERBOARD_ID_BESTLAP_RAVINE=70000" }, PlayGameServices.scores);
    Assert.Equal(new[] { "ACHIEVEMENT_ID_TRACK_3_LAP", "ACHIEVEMENT_ID_TRACK_4_LAP", "ACHIEVEMENT_ID_ALL_COLORS" }, PlayGameServices.achievements);
  }
}
