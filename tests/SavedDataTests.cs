/*
 * Exercises saving and loading of player data, player statistics, opponent names and option
 * volumes. Each test starts from Game.Reset() and then either sets values through the game's own
 * API or writes raw PlayerPrefs. The restart tests then call Game.Reset(false) and Global.Init()
 * again, and expect the earlier values to be loaded back.
 */
using System.Linq;
using System.Reflection;
using Prime31;
using UnityEngine;
using Xunit;

public class SavedDataTests
{
  [Fact]
  public void PlayerDataSurvivesARestart()
  {
    Game.Reset();
    Global.Init();
    PlayerData.lastPlayedCarNum = 3;
    PlayerData.lastPlayerCarSkinNums[3] = 2;
    PlayerData.trainingRaces = 0;
    PlayerData.SetNick("Zed");
    PlayerData.LoggedWithGameService();

    Game.Reset(false);
    Global.Init();
    Assert.Equal("Zed", PlayerData.name);
    Assert.Equal(3, PlayerData.lastPlayedCarNum);
    // Only index 3 was set, so the other entries of the six-entry array stay zero.
    Assert.Equal(new[] { 0, 0, 0, 2, 0, 0 }, PlayerData.lastPlayerCarSkinNums);
    Assert.Equal(0, PlayerData.trainingRaces);
    Assert.True(PlayerData.loggedWithGameService);
  }

  [Fact]
  public void BadPlayerDataResetsToDefaults()
  {
    Game.Reset();
    // A malformed record must make Load drop all of it, so not even the stored name survives.
    PlayerPrefs.SetString("Player", "Zed;x;0,0;0;Zed;0;1");
    PlayerData.Load();
    Assert.Equal("You", PlayerData.name);
    Assert.Equal(1, PlayerData.trainingRaces);
    Assert.Equal(6, PlayerData.lastPlayerCarSkinNums.Length);
  }

  [Fact]
  public void PlayerStatsSurviveARestartAndEarnAchievements()
  {
    Game.Reset();
    Global.Init();
    // Signing in first lets the achievements below be recorded, since the ReportTimes test shows
    // that nothing is posted before sign-in.
    PlayGameServices.authenticate();
    Engine.Frame();
    // Two tracks in both directions give four completions, one for each entry of
    // timesRacedOnTracks.
    foreach (var track in new[] { TrackInfo.Track.Monza, TrackInfo.Track.Canyon })
      foreach (var reversed in new[] { false, true })
        PlayerStats.AddTrackCompletion(track, reversed, 60);
    PlayerStats.AddCarCompletion(CarModel.R18, 3);
    PlayerStats.SetNewMaxSpeed(250);
    PlayerStats.Save();
    PlayerPrefs.Save();
    Assert.Equal(new[] { "ACHIEVEMENT_ID_ALL_TRACKS", "ACHIEVEMENT_ID_MAX_SPEED_1" }, PlayGameServices.achievements);

    Game.Reset(false);
    Global.Init();
    Assert.Equal(new[] { 1, 1, 1, 1 }, PlayerStats.timesRacedOnTracks);
    Assert.Equal(1, PlayerStats.timesRacedWithCars[2][3]);
    Assert.Equal(250, PlayerStats.maxSpeed);
  }

  [Fact]
  public void OpponentNamesDoNotRepeatAmongTheLastFive()
  {
    Game.Reset();
    NameManager.Init();
    Assert.True(NameManager.GetRandomNames(3).All(n => n.Length > 0));
    // Reflection swaps the private name pool for six two-letter names, so with a five-name window
    // each draw has exactly one legal choice: after bb, cc, dd, ee, ff the next must be gg.
    typeof(NameManager).GetField("baseNames", BindingFlags.Static | BindingFlags.NonPublic)
      .SetValue(null, new[] { "bb", "cc", "dd", "ee", "ff", "gg" });
    // Lowercasing and keeping only the letters b to g removes any other characters around the base
    // name.
    var names = Enumerable.Range(0, 30).Select(i => new string(NameManager.GetRandomName().ToLower().Where(c => c >= 'b' && c <= 'g').ToArray())).ToList();
    for (int i = 5; i < names.Count; i++)
      Assert.DoesNotContain(names[i], names.GetRange(i - 5, 5));
  }

  [Fact]
  public void SavedVolumesAreClamped()
  {
    Game.Reset();
    PlayerPrefs.SetFloat("OptionsMusicVol", 3);
    PlayerPrefs.SetFloat("OptionsSoundVol", -1);
    Options.Load();
    Assert.Equal(1, Options.MusicVolume);
    Assert.Equal(0, Options.SoundVolume);
  }
}
