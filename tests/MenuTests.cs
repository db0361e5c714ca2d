/*
 * Walks the main menu: its pages and the order in which Back closes them, the controls popup, car
 * and track selection, the offline prompt, the options sliders, the loading overlay and the
 * progress bars. OpenMenu opens Main on a fresh start. It then overrides the number of training
 * races loaded from the save and runs one more frame. ToCarSelect continues from there through
 * Play and the swipe choice. Most checks go through Game.Shown and Game.Text, which look objects
 * up by name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
  static void OpenMenu(int trainingRaces = 0)
  {
    Game.Open("Main");
    // Set after the scene opens, so it replaces whatever the save loaded. With 1, the next race is
    // a training race.
    PlayerData.trainingRaces = trainingRaces;
    Engine.Frame();
  }

  static void ToCarSelect()
  {
    OpenMenu();
    Host.Touch("Play");
    Host.Touch("ControlsSwipe");
  }

  [Fact]
  public void MenuButtonsOpenTheirPagesAndBackClosesThemInOrder()
  {
    OpenMenu();
    // The Options button sits at the negative aspect ratio times 1.15: -1280 / 720 × 1.15 ≈
    // -2.044.
    Assert.Equal(-1280f / 720 * 1.15f, Host.Find("Options").transform.localPosition.x, 3);
    Assert.True(AudioControl.instance.music.isPlaying);
    Assert.Contains("screen Menu", GoogleAnalyticsV4.getInstance().logged);
    // Game.Output captures the console. Leaderboards are printed only while signed in, whereas the
    // signed-out test below sees a sign-in instead.
    Assert.Contains("[play games] leaderboards", Game.Output(() => Host.Touch("Ranking")));
    Assert.Contains("[play games] achievements", Game.Output(() => Host.Touch("Achievements")));
    Host.Touch("Credits");
    Host.Touch("Options");
    Options.MusicVolume = 0.25f;
    // Credits is touched before Options, yet the first Back closes credits and leaves options
    // open. The second Back closes options and saves the music volume set just before.
    Host.Back();
    Assert.True(Game.Shown("OptionsPage"));
    Assert.False(Game.Shown("CreditsPage"));
    Host.Back();
    Assert.False(Game.Shown("OptionsPage"));
    Assert.Equal(0.25f, PlayerPrefs.GetFloat("OptionsMusicVol"));
    // A Back on the bare main pane brings up the exit overlay, which CancelExit hides again.
    Host.Back();
    Host.Touch("CancelExit");
    Assert.False(Game.Shown("ExitOverlay"));
    Host.Touch("ButtonUnlock");
    Assert.True(Game.Shown("StorePage"));
    Host.Touch("StoreBack");
    // The same Back after the store is closed brings the overlay up again, and ConfirmExit sets
    // Engine.quit through Application.Quit.
    Host.Back();
    Host.Touch("ConfirmExit");
    Assert.True(Engine.quit);
  }

  [Fact]
  public void SignedOutRankingAsksForSignIn()
  {
    OpenMenu();
    Prime31.PlayGameServices.signOut();
    Assert.Contains("[play games] signing in", Game.Output(() => Host.Touch("Ranking")));
  }

  [Fact]
  public void PlayWithoutTiltSensorsGoesToCarSelect()
  {
    OpenMenu();
    // With neither sensor, Play skips the controls popup.
    SystemInfo.supportsGyroscope = SystemInfo.supportsAccelerometer = false;
    Host.Touch("Play");
    Assert.True(Game.Shown("CarSelect"));
    Assert.False(Game.Shown("ControlsPopup"));
  }

  [Fact]
  public void TiltChoiceWithATrainingRaceLoadsTheFixedRace()
  {
    OpenMenu(1);
    // Cleared first, so the assertion below shows that the tilt button itself set it.
    Options.SteeringWithGyro = false;
    Host.Touch("Play");
    Host.Touch("ControlsTilt");
    Assert.True(Options.SteeringWithGyro);
    Assert.Equal(1, PlayerPrefs.GetInt("SteeringMethod"));
    // One second gives the level load time to finish.
    Engine.Run(1);
    Assert.Equal("Monza Track", Application.loadedLevelName);
    // The training race holds only the player, in a Tsunami with skin 1, on the track as drawn
    // rather than reversed.
    var player = Global.raceData.carInfos.Single();
    Assert.Equal((CarModel.Tsunami, 1), (player.model, player.skin));
    Assert.False(Global.raceData.trackInfo.reversed);
  }

  [Fact]
  public void ControlsPopupCancels()
  {
    OpenMenu();
    Host.Touch("Play");
    Host.Touch("ControlsCancel");
    Assert.False(Game.Shown("ControlsPopup"));
    Assert.True(Game.Shown("MainPane"));
  }

  [Fact]
  public void CarSelectWrapsSetsSkinsAndBuildsTheRace()
  {
    ToCarSelect();
    Assert.Equal("BLAZE", Game.Text("CarName"));
    // BLAZE shows three active bars under Speed.
    Assert.Equal(3, Host.Find("Speed").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
    Host.Touch("CarLeft");
    Assert.Equal("VICE", Game.Text("CarName"));
    // The list runs VICE, BLAZE, BULLET: left from BLAZE gives VICE, and right twice from there
    // gives BULLET.
    Host.Touch("CarRight");
    Host.Touch("CarRight");
    Assert.Equal("BULLET", Game.Text("CarName"));
    Host.Touch("Skin3");
    Host.Touch("NextSkin");
    // Index 1 is the Bullet's slot, as the saved "0,1,0,0,0,0" list shows below. After Skin3,
    // NextSkin is expected to come round to skin 0.
    Assert.Equal(0, PlayerData.lastPlayerCarSkinNums[1]);
    Host.Touch("NextSkin");
    Assert.Equal("Bullet skin 1", Host.Find("BulletModel").GetComponent<Renderer>().material.mainTexture.name);
    Host.Touch("CarSelectButton");
    Assert.Equal((CarModel.Bullet, 1), (Global.raceData.carInfos[0].model, Global.raceData.carInfos[0].skin));
    Assert.Equal(4, Global.raceData.carInfos.Length);
    // Twenty races built with opponents must never leave an empty car slot.
    Assert.All(Enumerable.Range(0, 20).Select(i => new RaceData(2)), race => Assert.DoesNotContain(null, race.carInfos));
    Assert.All(Global.raceData.carInfos.Skip(1), c => Assert.False(string.IsNullOrEmpty(c.name)));
    // The fresh save is named Player, with car 1 chosen and skin 1 kept for that car.
    Assert.StartsWith("Player;1;0,1,0,0,0,0;", PlayerPrefs.GetString("Player"));
    Assert.True(Game.Shown("TrackSelect"));
    Host.Back();
    Assert.True(Game.Shown("CarSelect"));
    Host.Back();
    Assert.True(Game.Shown("MainPane"));
  }

  [Fact]
  public void TrackSelectWrapsAndRaceLoadsTheTrack()
  {
    ToCarSelect();
    Host.Touch("CarSelectButton");
    Assert.Equal("MONZA", Game.Text("TrackName"));
    Host.Touch("TrackLeft");
    Assert.Equal("RAVINE", Game.Text("TrackName"));
    Host.Touch("TrackRight");
    // Track2 is AZNOM, which loads the Monza scene reversed, as checked below.
    Host.Touch("Track2");
    Assert.Equal("AZNOM", Game.Text("TrackName"));
    Host.Touch("Race");
    // A normal race keeps -1 as its lap override, against 1 for a training race.
    Assert.Equal(-1, Global.raceData.trackInfo.lapOverride);
    // A Back while the race loads stays on track select.
    Host.Back();
    Assert.True(Game.Shown("TrackSelect"));
    Engine.Run(1);
    Assert.Equal("Monza Track", Application.loadedLevelName);
    Assert.True(Global.raceData.trackInfo.reversed);
  }

  [Fact]
  public void TrainingRaceFromTrackSelectHasOneLapAndEqualOpponents()
  {
    OpenMenu(1);
    Host.Touch("Play");
    // Called directly, past the controls popup, so the training count set by OpenMenu carries into
    // the race.
    MenuController.instance.SwitchToCarSelect();
    Engine.Frame();
    Host.Touch("CarSelectButton");
    Host.Touch("Race");
    Assert.Equal(1, Global.raceData.trackInfo.lapOverride);
    // In a training race every car, the player's included, is a Blaze.
    Assert.All(Global.raceData.carInfos, c => Assert.Equal(CarModel.Blaze, c.model));
  }

  [Fact]
  public void OfflineRaceAsksOnceThenGoesOn()
  {
    ToCarSelect();
    Host.Touch("CarSelectButton");
    Host.Net(false);
    Host.Touch("Race");
    Assert.True(Game.Shown("NoNetPopup"));
    Host.Touch("NoNetCancel");
    Assert.False(Game.Shown("NoNetPopup"));
    Host.Touch("Race");
    // A Back on the second prompt counts as ignoring it, and the race then loads.
    Host.Back();
    Assert.True(PopupNoNet.hasBeenIgnored);
    Engine.Run(1);
    Assert.Equal("Monza Track", Application.loadedLevelName);
  }

  [Fact]
  public void OptionsSlidersSetVolumesAndTheSteeringSwitchSaves()
  {
    OpenMenu();
    Host.Touch("Options");
    Assert.True(Game.Shown("SoundPage"));
    // The slider spans the 1280-wide screen, so a drag to 640 is half volume. At 0 the volume is 0
    // and the knob sits at local x -1.
    Host.Drag("MusicSlider", 640);
    Assert.Equal(0.5f, AudioControl.instance.music.volume, 3);
    Host.Drag("SoundSlider", 0);
    Assert.Equal(0, AudioControl.instance.sound.volume);
    Assert.Equal(-1, Host.Find("SoundSlider").transform.localPosition.x);
    Host.Touch("ControlsTab");
    Assert.False(Game.Shown("SoundPage"));
    Host.Touch("OptionsSwipe");
    Assert.Equal("swipe active", Host.Find("OptionsSwipe").GetComponent<Renderer>().material.name);
    // The read defaults to 1, so a result of 0 shows the swipe choice was written.
    Assert.Equal(0, PlayerPrefs.GetInt("SteeringMethod", 1));
    Host.Touch("OptionsClose");
    Assert.Equal(0.5f, PlayerPrefs.GetFloat("OptionsMusicVol"), 3);
  }

  [Fact]
  public void BackGoesToTheTopmostHandler()
  {
    ToCarSelect();
    // The store opens over car select. Back closes only the store, and the next Back returns to
    // the main pane without the exit overlay.
    MenuController.instance.ShowStore();
    Host.Back();
    Assert.False(Game.Shown("StorePage"));
    Assert.True(Game.Shown("CarSelect"));
    Host.Back();
    Assert.True(Game.Shown("MainPane"));
    Assert.False(Game.Shown("ExitOverlay"));
  }

  [Fact]
  public void LoadingOverlayFadesInRunsItsCallbackAndFadesOut()
  {
    OpenMenu();
    bool called = false;
    LoadingOverlay.FadeIn(() => called = true);
    var overlay = Host.Find("LoadingOverlay").GetComponent<Renderer>();
    // After 0.4 s the overlay is fully opaque, but the callback only runs by 0.8 s, when the
    // colour is plain white and the hint shows.
    Engine.Run(0.4f);
    Assert.Equal(1, overlay.material.color.a);
    Assert.False(called);
    Engine.Run(0.4f);
    Assert.True(called);
    Assert.Equal(Color.white, overlay.material.color);
    Assert.True(Game.Shown("Hint"));
    // The first loading dot appears within half a second more, and FadeOut disables the renderer
    // within 0.4 s.
    Engine.Run(0.5f);
    Assert.True(Game.Shown("Dot1"));
    LoadingOverlay.FadeOut();
    Engine.Run(0.4f);
    Assert.False(overlay.enabled);
  }

  [Fact]
  public void BarsShowTheirProgress()
  {
    Game.Reset();
    var quad = new GameObject("Quad");
    quad.AddComponent<MeshFilter>().mesh = new Mesh { vertices = new[] { new Vector3(0, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 1, 0), new Vector3(1, 0, 0) } };
    var meshBar = quad.AddComponent<MeshBar>();
    meshBar.SetProgress(0.5f);
    Assert.Equal(0.52785f, quad.GetComponent<MeshFilter>().mesh.vertices[2].x, 3);
    // The bar is given its transform and a renderer with a material before Init. Progress 0.25
    // then shows as an x scale of 0.25.
    var bar = quad.AddComponent<LoadingBar>();
    bar.tf = quad.transform;
    quad.AddComponent<Renderer>().material = new Material();
    bar.Init();
    bar.SetProgress(0.25f);
    Assert.Equal(0.25f, quad.transform.localScale.x);
  }
}
