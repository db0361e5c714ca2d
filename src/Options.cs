/*
 * Static store of the audio volumes and steering mode, kept in PlayerPrefs. Each property setter
 * fires its change event only when the value really changes. Only the steering setter also saves,
 * so a volume change persists only when Save is called. Load falls back to defaults on any read
 * error.
 */
using UnityEngine;
using EventExtensions;

public static class Options
{
  const string musicVolumePrefsKey = "OptionsMusicVol";
  const string soundVolumePrefsKey = "OptionsSoundVol";
  const string steeringMethodPrefsKey = "SteeringMethod";

  static bool steeringWithGyro;

  /// <summary>
  /// Used until Load runs; Load falls back to the same 0.75.
  /// </summary>
  static float musicVolume = 0.75f;
  static float soundVolume = 0.75f;

  public static event EventDelegate SteeringMethodChangedEvent;
  public static event EventDelegate MusicVolumeChanged, SoundVolumeChanged;

  public static float MusicVolume
  {
    get { return musicVolume; }
    set
    {
      if (musicVolume == value)
        return;

      musicVolume = value;
      MusicVolumeChanged.Fire();
    }
  }

  public static float SoundVolume
  {
    get { return soundVolume; }
    set
    {
      if (soundVolume == value)
        return;

      soundVolume = value;
      SoundVolumeChanged.Fire();
    }
  }

  public static bool SteeringWithGyro
  {
    get { return steeringWithGyro; }
    set
    {
      if (steeringWithGyro == value)
        return;

      steeringWithGyro = value;
      SteeringMethodChangedEvent.Fire();

      Save();
    }
  }

  public static void Save()
  {
    PlayerPrefs.SetFloat(musicVolumePrefsKey, musicVolume);
    PlayerPrefs.SetFloat(soundVolumePrefsKey, soundVolume);
    // Stored as an int through ToBit; Load treats 1 as gyro steering.
    PlayerPrefs.SetInt(steeringMethodPrefsKey, steeringWithGyro.ToBit());

    PlayerPrefs.Save();
  }

  public static void Load()
  {
    try
    {
      // Clamped, so a stored 1.4 loads as 1.
      musicVolume = Mathf.Clamp01(PlayerPrefs.GetFloat(musicVolumePrefsKey, 0.75f));
      soundVolume = Mathf.Clamp01(PlayerPrefs.GetFloat(soundVolumePrefsKey, 0.75f));
      // A missing key defaults to 1, but gyro steering stays on only if the device reports a
      // gyroscope or an accelerometer.
      steeringWithGyro = (PlayerPrefs.GetInt(steeringMethodPrefsKey, 1) == 1) && (SystemInfo.supportsGyroscope || SystemInfo.supportsAccelerometer);
    }
    catch (System.Exception)
    {
      musicVolume = 0.75f;
      soundVolume = 0.75f;
      steeringWithGyro = false;
    }
  }
}
