/*
 * Static player profile: name, last car and per-car skins, premium flag, training race count and
 * game-service login. Save writes these as one semicolon-separated string through SecurePrefs.
 * Load splits that string by position and resets everything when the data is missing or
 * unreadable. PremiumBought saves and then fires PremiumUnlockedEvent, which the car select pane
 * uses to refresh its buttons.
 */
using System;
using System.Text;
using UnityEngine;
using EventExtensions;

public static class PlayerData
{
  const string prefsKey = "Player";

  public static string name;
  public static int lastPlayedCarNum;
  public static int[] lastPlayerCarSkinNums;
  public static bool premiumVersion;
  public static int trainingRaces;
  public static bool loggedWithGameService;

  const bool defaultPremiumState = false;

  public static event EventDelegate PremiumUnlockedEvent;

  public static bool IsCarUnlocked(int carNum)
  {
    return true;
  }

  public static bool IsTrackUnlocked(int trackNum)
  {
    return true;
  }

  public static void SetNick(string newNick)
  {
    name = newNick;
    Save();
  }

  public static void Save()
  {
    var sb = new StringBuilder();
    // The field order here must match the indices Load reads, strs[0] through strs[6].
    sb.Append(name).Append(';');
    sb.Append(lastPlayedCarNum).Append(';');
    sb.AppendCollection(lastPlayerCarSkinNums).Append(';');
    sb.Append(premiumVersion.ToBit()).Append(';');
    sb.Append(name).Append(';');
    sb.Append(trainingRaces).Append(';');
    sb.Append(loggedWithGameService.ToBit());

    SecurePrefs.SetString(prefsKey, sb.ToString());
    PlayerPrefs.Save();
  }

  public static void Load()
  {
    try
    {
      var prefs = SecurePrefs.GetString(prefsKey);
      // A null or empty string counts as no data and takes the same Reset path as a parse error.
      if (!string.IsNullOrEmpty(prefs))
      {
        var strs = prefs.Split(';');
        name = strs[0];
        lastPlayedCarNum = int.Parse(strs[1]);
        lastPlayerCarSkinNums = Helper.ParseStringToIntArray(strs[2]);
        premiumVersion = false;
        name = strs[4];
        trainingRaces = int.Parse(strs[5]);
        // Too few fields, or a non-numeric one, throws and ends in Reset.
        loggedWithGameService = int.Parse(strs[6]) == 1;
      }
      else
        throw new Exception("No data");
    }
    catch (Exception)
    {
      Reset();
    }
  }

  ///<summary>Unlock premium version.</summary>
  public static void PremiumBought()
  {
    premiumVersion = true;
    Save();
    // Fires after saving, so handlers run with the premium state already stored.
    PremiumUnlockedEvent.Fire();
  }

  public static void LoggedWithGameService()
  {
    // Writes only on the first login, not on every call.
    if (!loggedWithGameService)
    {
      loggedWithGameService = true;
      Save();
    }
  }

  static void Reset()
  {
    name = "You";
    lastPlayedCarNum = 0;
    // One skin slot per car, all set to 0, sized for six cars.
    lastPlayerCarSkinNums = new int[6];
    premiumVersion = defaultPremiumState;
    trainingRaces = 1;
    loggedWithGameService = false;
  }
}
