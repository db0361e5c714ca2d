/*
 * Loads every track's forward and reversed recordings on the first Init only; each nonempty line
 * becomes one snapshot, and each list is keyed by folder name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The built-in races that opponents replay, read once from Resources/Races/&lt;folder&gt;/1, 2, ...
/// </summary>
public static class RecordingManager
{
  public static Dictionary<string, List<Recorder.Snapshot[]>> recordings;

  public static void Init()
  {
    if (recordings != null)
      return;

    recordings = new Dictionary<string, List<Recorder.Snapshot[]>>();
    foreach (TrackInfo.Track track in Enum.GetValues(typeof(TrackInfo.Track)))
      foreach (bool reversed in new[] { false, true })
      {
        string folder = new TrackInfo(track, reversed).GetRecordingsFolderName();
        var races = new List<Recorder.Snapshot[]>();
        TextAsset race;
        // Files are read from 1 upward and loading stops at the first missing number, so files 1,
        // 2 and 4 load only two races.
        while ((race = Resources.Load("Races/" + folder + "/" + (races.Count + 1)) as TextAsset) != null)
          races.Add(race.text.Split('\n').Where(line => line.Length > 0).Select(line => new Recorder.Snapshot(line)).ToArray());
        recordings[folder] = races;
      }
  }
}
