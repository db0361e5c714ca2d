/*
 * Runs races from the start line to the results: the lap count, finishing order, the wrong-way
 * sign, achievements, training races, the in-race buttons, restart and quit. StartRace writes a
 * player save with a training count, sets the network state, opens the scene without a second
 * reset so those settings stand, and runs past the countdown. Drive moves a car onto the chosen
 * buoys in turn, one frame each, so that the track counts them as passed. A lap ends when buoy 0
 * is reached after 1, 2 and 3.
 */
using System.Linq;
using Prime31;
using TBE.MoPub.Implementation;
using UnityEngine;
using Xunit;

public class RaceTests
{
  static GameController game
  {
    get { return GameController.instance; }
  }

  /// <summary>A debug race on a fresh start, past the countdown.</summary>
  static void StartRace(string scene = "Monza Track", int trainingRaces = 0, bool online = true)
  {
    Game.Reset();
    // The sixth field is the training count, as the training test reads it back.
    PlayerPrefs.SetString("Player", "You;0;0,0,0,0,0,0;0;You;" + trainingRaces + ";0");
    Host.Net(online);
    Game.Open(scene, false);
    Engine.Run(4.1f);
  }

  static void Drive(Car car, params int[] buoys)
  {
    foreach (int buoy in buoys)
    {
      car.transform.position = game.track.buoys[buoy].position;
      Engine.Frame();
    }
  }

  [Fact]
  public void RaceFromTheMenuRunsToTheFinish()
  {
    Game.Open("Main");
    PlayerData.trainingRaces = 0;
    Host.Touch("Play");
    Host.Touch("ControlsSwipe");
    Host.Touch("CarSelectButton");
    Host.Touch("Race");
    Engine.Run(1.5f);
    // Every menu step is logged as an analytics event, and the race start is logged as a screen
    // named after the controls.
    Assert.Equal(new[] { "screen Menu", "event Main/Main/Main", "event Controls Select/Controls Select/Controls Select", "event Car Select/Car Select/Car Select", "event Track Select/Track Select/Track Select", "screen Game: Swipe" }, GoogleAnalyticsV4.getInstance().logged);
    // The countdown shows 3 at 1.5 s, with the controls hidden. Four seconds later the controls
    // show and the player's car can be driven.
    Assert.Equal("3", Game.Text("Countdown"));
    Assert.False(Game.Shown("Controls"));
    Assert.Equal(4, game.cars.Length);
    Assert.Equal(game.track.gridSpots[2].position, game.cars[2].transform.position);
    Engine.Run(4);
    Assert.True(Game.Shown("Controls"));
    Assert.True(game.cars[0].GetComponent<CarController>().enabled);
    Engine.Run(2);
    Assert.NotEqual(game.track.gridSpots[2].position, game.cars[2].transform.position);

    // With no throttle or brake, speed stays at 70 m/s through the frame. The expected top speed
    // of 252 is 70 × 3.6 in km/h.
    game.cars[0].GetComponent<Drivetrain>().speed = 70;
    Engine.Frame();
    // Monza takes two laps, so one lap brings no results.
    Drive(game.cars[0], 1, 2, 3, 0);
    Assert.False(Game.Shown("Results"));
    Drive(game.cars[0], 1, 2, 3, 0);
    // The player's row ends with " <", and the other rows must not.
    Assert.StartsWith("1. Player 0:0", Game.Text("Place1"));
    Assert.EndsWith(" <", Game.Text("Place1"));
    Assert.False(game.cars[0].GetComponent<CarController>().enabled);
    Assert.Equal(1, SessionInfo.gamesWon);
    Assert.Equal(252, PlayerStats.maxSpeed);
    Assert.Equal(1, PlayerStats.timesRacedOnTracks[0]);
    Assert.Equal(1, PlayerStats.timesRacedWithCars[0][0]);
    Assert.Contains("LEADERBOARD_ID_BESTLAP_MONZA", PlayGameServices.scores.Single());
    // Thirty seconds let every opponent finish. Their rows are then ordered by the third word, the
    // time.
    Engine.Run(30);
    var rows = Enumerable.Range(1, 4).Select(i => Game.Text("Place" + i)).ToList();
    Assert.All(rows.Skip(1), row => Assert.DoesNotContain("<", row));
    Assert.Equal(rows.Skip(1).OrderBy(row => row.Split(' ')[2]), rows.Skip(1));
  }

  [Fact]
  public void OpponentsFinishingFirstLoseTheSessionAndLapsCountByTheTrack()
  {
    StartRace();
    Assert.Equal(2, game.track.lapCount);
    // Opponents finishing first count the session as lost. The results only show once the player
    // has finished too.
    Engine.Run(30);
    Assert.Equal(1, SessionInfo.gamesLost);
    Assert.StartsWith("2. ", game.ui.raceFinishedOverlay.rows[1].text);
    Assert.False(Game.Shown("Results"));
    Drive(game.cars[0], 1, 2, 3, 0);
    Assert.False(Game.Shown("Results"));
    // The half-second pause falls between laps. The expected best lap is still under a second,
    // while the total exceeds the 30 s spent waiting.
    Engine.Run(0.5f);
    Drive(game.cars[0], 1, 2, 3, 0);
    Assert.StartsWith("4. You", Game.Text("Place4"));
    Assert.True(game.track.GetBestLapTimeForPlayer(0) < 1 && game.track.GetTotalTimeForPlayer(0) > 30);
  }

  [Fact]
  public void DrivingBackToAPassedBuoyShowsTheWrongWaySign()
  {
    StartRace();
    Drive(game.cars[0], 1);
    Assert.False(Game.Shown("WrongWaySign"));
    // Going back from buoy 1 to buoy 0 shows the sign, which is gone again after 2.1 s.
    Drive(game.cars[0], 0);
    Assert.True(Game.Shown("WrongWaySign"));
    Engine.Run(2.1f);
    Assert.False(Game.Shown("WrongWaySign"));
  }

  [Fact]
  public void CloseWinWithEqualLapsEarnsBothAchievements()
  {
    StartRace();
    // With the recorded drivers stopped, car 1 moves only as Drive sets it. Both cars take the
    // same path frame for frame, so their laps are equal and the player wins narrowly.
    foreach (var player in game.recPlayers)
      player.enabled = false;
    Drive(game.cars[0], 1, 2, 3, 0, 1, 2, 3, 0);
    Drive(game.cars[1], 1, 2, 3, 0, 1, 2, 3, 0);
    Assert.True(game.track.HasPlayerDoneEqualLaps());
    Assert.True(game.track.HasPlayerBarelyWon());
    Assert.Equal(new[] { "ACHIEVEMENT_ID_EQUAL_LAPS", "ACHIEVEMENT_ID_TRACK_3_LAP", "ACHIEVEMENT_ID_BARELY_WON" }, PlayGameServices.achievements);
  }

  [Fact]
  public void TrainingRaceUsesTheTutorialTrackAndIsUsedUp()
  {
    // With one training race left, Canyon shows the tutorial, and one lap ends it.
    StartRace("Canyon Track", 1);
    Assert.True(Game.Shown("TrackTutorial"));
    Assert.Equal(4, game.cars.Length);
    Drive(game.cars[0], 1, 2, 3, 0);
    // The race uses up the training count and records no win and no score. The save's sixth field
    // is written back as 0.
    Assert.Equal(0, PlayerData.trainingRaces);
    Assert.Equal(0, SessionInfo.gamesWon);
    Assert.Empty(PlayGameServices.scores);
    Assert.Equal("0", PlayerPrefs.GetString("Player").Split(';')[5]);
  }

  [Fact]
  public void OfflineTrainingRaceHasOnlyThePlayer()
  {
    // Offline, a training race on TestScene has no recorded opponents.
    StartRace("TestScene", 1, false);
    Assert.Single(game.cars);
    Assert.Empty(game.recPlayers);
    Assert.True(Game.Shown("TrackTutorial"));
  }

  [Fact]
  public void RaceButtonsToggleCamerasSettingsAndResetTheCar()
  {
    StartRace();
    Host.Touch("AuxCamButton");
    Assert.True(Game.Shown("AuxCam"));
    Host.Touch("SettingsButton");
    Assert.True(Game.Shown("Settings"));
    Assert.Equal(game.cars[0].gameObject, Host.Find("Settings").GetComponent<SettingsMenu>().car);
    game.cars[0].transform.position = new Vector3(10, 0, 190);
    game.cars[0].GetComponent<Drivetrain>().speed = 30;
    // From (10, 0, 190) at 30 m/s, the reset puts the car on buoy 3 at a standstill.
    Host.Touch("ResetButton");
    Assert.Equal(game.track.buoys[3].position, game.cars[0].transform.position);
    Assert.Equal(0, game.cars[0].GetComponent<Drivetrain>().speed);
  }

  [Fact]
  public void RestartReloadsWithNewOpponentsAndQuitGoesToTheMenu()
  {
    StartRace("Canyon Track");
    var opponents = Global.raceData.carInfos.Skip(1).ToArray();
    Host.Touch("RestartButton");
    // The restart draws new opponents at once, before the scene reloads.
    Assert.DoesNotContain(Global.raceData.carInfos[1], opponents);
    Engine.Run(1);
    Assert.Equal(1, AdManager200.gameCounter);
    Assert.Equal("Canyon Track", Application.loadedLevelName);
    Assert.Equal("3", Game.Text("Countdown"));
    AdManager200.ReceiveInterstitial();
    // A ready interstitial is shown on quit. The menu then loads with the time scale back at 1.
    Assert.Contains("[ads] interstitial shown", Game.Output(() => Host.Touch("QuitButton")));
    Assert.Equal(1, Time.timeScale);
    Assert.Equal("Main", Application.loadedLevelName);
  }
}
