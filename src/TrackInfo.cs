/*
 * Describes a track choice: which track, its direction, day or night, and a lap override value. It
 * also converts between the Track enum, scene names, recording folder names and leaderboard names.
 */
using UnityEngine;

public class TrackInfo {
  public Track track;
  public bool reversed;
  public bool isDay;
  public int lapOverride = -1;

  public enum Track
  {
    Monza, Canyon, Test
  }

  public TrackInfo(Track track, bool reversed = false, bool isDay = false)
  {
    this.track = track;
    this.reversed = reversed;
    this.isDay = isDay;
  }

  public TrackInfo(string trackName, bool reversed = false, bool isDay = false)
  {
    this.track = LevelNameToTrack(trackName);
    this.reversed = reversed;
    this.isDay = isDay;
  }

  public string GetTrackLevelName()
  {
    switch (track)
    {
      case Track.Monza:
        return "Monza Track";
      case Track.Canyon:
        return "Canyon Track";
      case Track.Test:
        return "TestScene";
      default:
        // Values outside the listed ones load the Monza scene.
        return "Monza Track";
    }
  }

  public Track LevelNameToTrack(string trackName)
  {
    switch (trackName)
    {
      case "Monza Track":
        return Track.Monza;
      case "Canyon Track":
        return Track.Canyon;
      case "TestScene":
        return Track.Test;
      default:
        // Unrecognized scene names map to Monza without any error.
        return Track.Monza;
    }
  }

  public string GetRecordingsFolderName()
  {
    // For example, Canyon reversed gives CanyonRev, and Monza forward gives MonzaNor.
    return track.ToString() + (reversed ? "Rev" : "Nor");
  }

  public string ToLeaderboardName()
  {
    switch (track)
    {
      case Track.Monza:
        return reversed ? "aznom" : "monza";
      case Track.Canyon:
        return reversed ? "ravine" : "canyon";
    }

    // Test, and any other track, falls back to the Canyon leaderboard names.
    return reversed ? "ravine" : "canyon";
  }
}
