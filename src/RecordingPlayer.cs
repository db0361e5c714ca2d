using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Moves its car along a built-in recording by the race clock.
/// </summary>
public class RecordingPlayer : MonoBehaviour
{
  static List<Recorder.Snapshot[]> taken = new List<Recorder.Snapshot[]>();

  Recorder.Snapshot[] snapshots;
  int current;

  /// <summary>
  /// Frees the recordings for a new race.
  /// </summary>
  public static void Reset()
  {
    taken.Clear();
  }

  /// <summary>
  /// Takes one of the current track's recordings not yet taken in this race, reusing one when all
  /// are taken.
  /// </summary>
  public void PlayFromBuiltin()
  {
    var races = RecordingManager.recordings[Global.raceData.trackInfo.GetRecordingsFolderName()];
    var free = races.Except(taken).ToArray();
    snapshots = (free.Length > 0 ? free : races.ToArray()).GetRandom();
    taken.Add(snapshots);
  }

  void Update()
  {
    if (snapshots == null || Timer.time <= 0)
      return;

    while (current < snapshots.Length - 2 && snapshots[current + 1].time <= Timer.time)
      current++;

    var from = snapshots[current];
    var to = snapshots[Mathf.Min(current + 1, snapshots.Length - 1)];
    float t = to.time > from.time ? (Timer.time - from.time) / (to.time - from.time) : 1;
    transform.position = Vector3.Lerp(from.position, to.position, t);
    transform.eulerAngles = new Vector3(
      Mathf.LerpAngle(from.rotation.x, to.rotation.x, t),
      Mathf.LerpAngle(from.rotation.y, to.rotation.y, t),
      Mathf.LerpAngle(from.rotation.z, to.rotation.z, t));
  }

  public void StopAfterDelay()
  {
    this.Invoke(Stop, 1);
  }

  void Stop()
  {
    enabled = false;
  }
}
