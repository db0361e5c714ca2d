/*
 * Counts each car's buoys and laps once the race clock runs, reports the player's wrong-way
 * driving and each car's finish to the GameController, and turns the recorded lap times into
 * results. Init and SetupCars must both run before the clock starts, and every per-car array is
 * indexed like the cars array, with car 0 as the player. The lap times kept per car feed the
 * best-time, total-time, barely-won and equal-laps queries.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Follows every car through the buoys in order. Buoy 0 is on the start line: a lap ends when a
/// car passes it after all the others.
/// </summary>
public class TrackController : MonoBehaviour
{
  public Transform[] buoys;
  public Transform[] gridSpots;
  public int laps = 3;
  public float buoyRadius = 25;
  public float barelyWonMargin = 1, equalLapsMargin = 1;

  public int lapCount;

  GameController controller;
  Car[] cars;
  int[] nextBuoys;
  float[] lapStarts;
  List<float>[] lapTimes;
  List<int> finishOrder = new List<int>();
  bool wrongWay;

  public void Init(GameController controller, int lapOverride)
  {
    this.controller = controller;
    // A value of 0 or less keeps the laps field.
    lapCount = lapOverride > 0 ? lapOverride : laps;
  }

  public void SetupCars(Car[] cars)
  {
    this.cars = cars;
    nextBuoys = new int[cars.Length];
    lapStarts = new float[cars.Length];
    lapTimes = new List<float>[cars.Length];
    for (int i = 0; i < cars.Length; i++)
    {
      // Aiming at buoy 1 first means the first pass of buoy 0 closes lap one.
      nextBuoys[i] = 1;
      lapTimes[i] = new List<float>();
      cars[i].transform.position = gridSpots[i].position;
      cars[i].transform.rotation = gridSpots[i].rotation;
    }
  }

  void Update()
  {
    // Timer.time stays 0 until the clock runs, so movement on the grid counts for nothing.
    if (cars == null || Timer.time <= 0)
      return;

    for (int i = 0; i < cars.Length; i++)
    {
      if (lapTimes[i].Count >= lapCount)
        continue;

      var position = cars[i].transform.position;
      // Only the player is checked for wrong way. With 8 buoys and next buoy 3, reaching buoy
      // (3+8-2)%8 = 1 triggers it, and the flag reports it once until PassBuoy clears it.
      if (Vector3.Distance(position, buoys[nextBuoys[i]].position) < buoyRadius)
        PassBuoy(i);
      else if (i == 0 && !wrongWay && Vector3.Distance(position, buoys[(nextBuoys[i] + buoys.Length - 2) % buoys.Length].position) < buoyRadius)
      {
        // Back at the buoy before the one it passed last.
        wrongWay = true;
        controller.PlayerGoesWrongWay();
      }
    }
  }

  void PassBuoy(int car)
  {
    if (car == 0)
      wrongWay = false;

    int passed = nextBuoys[car];
    nextBuoys[car] = (passed + 1) % buoys.Length;
    if (passed != 0)
      return;

    // lapStarts begin at 0, the clock's start, so lap one is timed from the start.
    lapTimes[car].Add(Timer.time - lapStarts[car]);
    lapStarts[car] = Timer.time;
    if (lapTimes[car].Count == lapCount)
    {
      finishOrder.Add(car);
      controller.RaceFinished(car);
    }
  }

  public float GetBestLapTimeForPlayer(int car)
  {
    return lapTimes[car].Count > 0 ? lapTimes[car].Min() : 0;
  }

  public float GetTotalTimeForPlayer(int car)
  {
    return lapTimes[car].Sum();
  }

  public string GetBestLapTimeStringForPlayer(int car)
  {
    return TimeToString(GetBestLapTimeForPlayer(car));
  }

  public string GetTotalTimeStringForPlayer(int car)
  {
    return TimeToString(GetTotalTimeForPlayer(car));
  }

  static string TimeToString(float time)
  {
    int hundredths = (int)(time * 100);
    // Truncates rather than rounds: 83.456 s gives 8345 hundredths and "1:23.45".
    return string.Format("{0}:{1:00}.{2:00}", hundredths / 6000, hundredths / 100 % 60, hundredths % 100);
  }

  /// <summary>
  /// The player finished first and the second finisher came within the margin.
  /// </summary>
  public bool HasPlayerBarelyWon()
  {
    // False until two cars have finished.
    return finishOrder.Count >= 2 && finishOrder[0] == 0
      && GetTotalTimeForPlayer(finishOrder[1]) - GetTotalTimeForPlayer(0) < barelyWonMargin;
  }

  public bool HasPlayerDoneEqualLaps()
  {
    return lapTimes[0].Count > 0 && lapTimes[0].Max() - lapTimes[0].Min() < equalLapsMargin;
  }

  public Transform GetNearestBuoy(Vector3 position)
  {
    // Ties keep array order; an empty buoys array throws.
    return buoys.OrderBy(buoy => Vector3.Distance(buoy.position, position)).First();
  }
}
