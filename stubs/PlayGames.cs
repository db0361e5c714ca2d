// Stand-in for the Play Games plug-in: sign-in of the local player (named by the GPS_PLAYER_NAME
// environment variable), boards and achievements kept in memory and printed. Like the service, it
// answers on a later frame; with the environment variable GPS_SIGN_IN=no the player declines each
// sign-in and stays signed out.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
  public class GPGPlayerInfo
  {
    public string name;
  }

  public static class PlayGameServices
  {
    static bool signedIn;
    public static List<string> scores = new List<string>();
    public static List<string> achievements = new List<string>();

    public static void authenticate()
    {
      Console.WriteLine("[play games] signing in");
      Engine.Later(() =>
      {
        if (Environment.GetEnvironmentVariable("GPS_SIGN_IN") == "no")
        {
          Console.WriteLine("[play games] sign-in declined");
          GPGManager.Failed("declined");
          GPSCallback.SignInError("declined");
          return;
        }
        signedIn = true;
        Console.WriteLine("[play games] signed in as " + getLocalPlayerInfo().name);
        GPGManager.Succeeded(getLocalPlayerInfo().name);
        GPSCallback.SignedIn();
      });
    }

    public static bool isSignedIn()
    {
      return signedIn;
    }

    public static void signOut()
    {
      signedIn = false;
      Console.WriteLine("[play games] signed out");
    }

    public static GPGPlayerInfo getLocalPlayerInfo()
    {
      return new GPGPlayerInfo { name = Environment.GetEnvironmentVariable("GPS_PLAYER_NAME") ?? "Player" };
    }

    public static void showLeaderboards()
    {
      Console.WriteLine("[play games] leaderboards: " + string.Join(", ", scores));
    }

    public static void showAchievements()
    {
      Console.WriteLine("[play games] achievements: " + string.Join(", ", achievements));
    }

    public static void submitScore(string leaderboardId, long score, string tag)
    {
      // Each submission is appended, so a board can appear many times, whereas the service keeps
      // each player's best score per board.
      scores.Add(leaderboardId + "=" + score);
      Console.WriteLine("[play games] score " + leaderboardId + " " + score);
    }

    public static void revealAchievement(string id)
    {
      Console.WriteLine("[play games] revealed " + id);
    }

    public static void unlockAchievement(string id, bool showsCompletionNotification)
    {
      // Unlocking again lists the id again, unlike the service, where an achievement unlocks once.
      achievements.Add(id);
      Console.WriteLine("[play games] unlocked " + id);
    }
  }

  public static class GPGManager
  {
    public static event Action<string> authenticationSucceededEvent, authenticationFailedEvent;

    internal static void Succeeded(string name)
    {
      authenticationSucceededEvent?.Invoke(name);
    }

    internal static void Failed(string error)
    {
      authenticationFailedEvent?.Invoke(error);
    }
  }

  public static class GPSCallback
  {
    public static event Action SignedInEvent;
    public static event Action<string> SignInErrorEvent;

    internal static void SignedIn()
    {
      SignedInEvent?.Invoke();
    }

    internal static void SignInError(string reason)
    {
      SignInErrorEvent?.Invoke(reason);
    }
  }
}
