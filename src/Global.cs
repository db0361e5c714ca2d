/*
 * Static start-up point. Init loads the saved player data, options, names and stats, and starts
 * the ad, recording and store services. LateInit sets up the escape handler and, when the device
 * is online, game services. Each method guards itself with a flag, so repeated calls return at
 * once.
 */
using TBE.MoPubLib;
using TBE.MoPub.Implementation;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using EventExtensions;

public static class Global
{
  public static bool forceBuiltinCarSetups;
  public static bool startRecordingOnLoad;

  public static RaceData raceData = null;

  static bool initialized, lateInitialized;

  public static void Init()
  {
    if (initialized)
      return;

    PlayerData.Load();
    Options.Load();
    NameManager.Init();
    PlayerStats.Load();
    AdManager200.Instance.Init();

    RecordingManager.Init();
    StoreManager.Create();

    initialized = true;
  }

  public static void LateInit()
  {
    if (lateInitialized)
      return;

    EscapeButtonHandler.Init();

    if (Device.IsConnected())
      GameServices.Init();

    lateInitialized = true;
  }
}
