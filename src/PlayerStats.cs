/*
 * Race counts for the player, used for achievements: races per track and direction, races per car
 * and skin colour, and top speed. Load parses the SecurePrefs string. On any failure it resets to
 * zeroed arrays and saves them. Each Add method increments one counter and then checks whether an
 * achievement condition is now met, reporting it to GameServices.
 */
using System;
using System.Text;

public static class PlayerStats
{
  const string prefsKey = "PlayerStats";

  /// <summary>
  /// Each car's row holds one count per skin colour.
  /// </summary>
  const int carNum = 6, carColorNum = 4, trackNum = 4;

  public static int[] timesRacedOnTracks;
  public static int[][] timesRacedWithCars;
  public static int maxSpeed;

  public static void Load()
  {
    try
    {
      var prefs = SecurePrefs.GetString(prefsKey);
      // Any exception, such as a missing key or too few fields, goes to Reset.
      if (prefs != string.Empty)
      {
        var strs = prefs.Split(';');
        timesRacedOnTracks = Helper.ParseStringToIntArray(strs[0], '.');
        var carsStrs = strs[1].Split(',');
        // The row count comes from the stored data, not from carNum, so the array takes whatever
        // shape was saved.
        timesRacedWithCars = new int[carsStrs.Length][];
        for (int i = 0; i < carsStrs.Length; i++)
          timesRacedWithCars[i] = Helper.ParseStringToIntArray(carsStrs[i], '.');
        maxSpeed = int.Parse(strs[2]);
      }
      else
        throw new Exception("No data");
    }
    catch (Exception)
    {
      Reset();
    }
  }

  public static void Save()
  {
    var sb = new StringBuilder();

    sb.AppendCollection(timesRacedOnTracks, '.').Append(';');

    // Each car row is followed by a comma; RemoveLast runs before the ';' that closes the car
    // section.
    foreach (var cars in timesRacedWithCars)
      sb.AppendCollection(cars, '.').Append(',');

    sb.RemoveLast().Append(';');
    sb.Append(maxSpeed);

    SecurePrefs.SetString(prefsKey, sb.ToString());
  }

  static void Reset()
  {
    timesRacedOnTracks = new int[trackNum];
    timesRacedWithCars = new int[carNum][];

    for (int i = 0; i < carNum; i++)
      timesRacedWithCars[i] = new int[carColorNum];

    // Saved at once, so the zeroed layout is stored for the next Load.
    Save();
  }

  public static void AddTrackCompletion(TrackInfo.Track track, bool isReverse, float bestLapTime)
  {
    // Slots are Monza 0, Canyon 1, reversed Monza 2 and reversed Canyon 3. Test, and any other
    // track, counts in slot 0.
    int trackIndex = 0;
    switch (track)
    {
      case TrackInfo.Track.Monza:
        trackIndex = isReverse ? 2 : 0;
        break;
      case TrackInfo.Track.Canyon:
        trackIndex = isReverse ? 3 : 1;
        break;
    }

    timesRacedOnTracks[trackIndex]++;

    CheckForTrackAchiev();
  }

  static void CheckForTrackAchiev()
  {
    bool achiev = true;

    // The achievement needs each of the track slots raced at least once.
    foreach (int n in timesRacedOnTracks)
    {
      if (n == 0)
      {
        achiev = false;
        break;
      }
    }

    if (achiev)
      GameServices.ReportAchiev(GameServices.AchievID.AllTracks);
  }

  public static void AddCarCompletion(CarModel model, int skin)
  {
    // Maps each model to its row in timesRacedWithCars; a model not listed uses row 0.
    int carIndex = 0;
    switch (model)
    {
      case CarModel.Blaze:
        carIndex = 0;
        break;
      case CarModel.Bullet:
        carIndex = 1;
        break;
      case CarModel.R18:
        carIndex = 2;
        break;
      case CarModel.Sunstorm:
        carIndex = 3;
        break;
      case CarModel.Tsunami:
        carIndex = 4;
        break;
      case CarModel.Vice:
        carIndex = 5;
        break;
      default:
        break;
    }

    // The skin indexes the colour column, so it must be 0 to 3 for rows built by Reset.
    timesRacedWithCars[carIndex][skin]++;

    CheckForCarAchievs();
  }

  static void CheckForCarAchievs()
  {
    bool achievOnlyAtLeastOnce = true;
    bool achievAllColors = true;

    // AllCars needs some nonzero count in every row; AllCarsAllColors needs every entry nonzero.
    foreach (int[] colors in timesRacedWithCars)
    {
      bool hasColor = false;
      bool hasAllColors = true;

      foreach (int color in colors)
      {
        if (color != 0)
          hasColor = true;
        else
          hasAllColors = false;
      }

      if (!hasAllColors)
        achievAllColors = false;

      if (!hasColor)
      {
        achievOnlyAtLeastOnce = false;
        // Stopping early loses nothing: a row with no races also lacks colours, so achievAllColors
        // is already false.
        break;
      }
    }

    if (achievOnlyAtLeastOnce)
      GameServices.ReportAchiev(GameServices.AchievID.AllCars);

    if (achievAllColors)
      GameServices.ReportAchiev(GameServices.AchievID.AllCarsAllColors);
  }

  public static void SetNewMaxSpeed(int speed)
  {
    maxSpeed = speed;

    // Both thresholds are strict: 275 reports both achievements, and 240 reports neither.
    if (maxSpeed > 240)
      GameServices.ReportAchiev(GameServices.AchievID.MaxSpeed1);

    if (maxSpeed > 270)
      GameServices.ReportAchiev(GameServices.AchievID.MaxSpeed2);
  }
}
