// Stand-in for the game engine (UnityEngine): time, the device, input, the application, saved
// prefs and resources. Device facts default to a phone with sensors and a network; the host
// changes them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
  public static class Time
  {
    public static float time;
    public static float deltaTime;
    public static float timeScale = 1;
    public static float fixedDeltaTime = 0.02f;

    internal static void Advance(float realSeconds)
    {
      deltaTime = realSeconds * timeScale;
      time += deltaTime;
    }
  }

  public enum ThreadPriority { Low, BelowNormal, Normal, High }

  public enum RuntimePlatform { Android, IPhonePlayer, OSXEditor, WindowsEditor, LinuxPlayer }

  public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

  public class AsyncOperation : YieldInstruction
  {
    internal string scene;
    public float progress;
    public bool isDone;

    /// <summary>Moves the load on a quarter each frame; true once the scene is built.</summary>
    internal bool Step()
    {
      progress += 0.25f;
      if (progress < 1)
        return false;
      progress = 1;
      Engine.LoadScene(scene);
      isDone = true;
      return true;
    }
  }

  public static class Application
  {
    public static RuntimePlatform platform = RuntimePlatform.Android;
    public static int targetFrameRate;
    public static ThreadPriority backgroundLoadingPriority = ThreadPriority.Normal;
    public static int loadedLevel;
    public static string loadedLevelName;
    public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

    /// <summary>From the PERSISTENT_DATA_PATH environment variable, else a folder in the user's
    /// local data.</summary>
    public static string persistentDataPath
    {
      get
      {
        var path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
        if (string.IsNullOrEmpty(path))
          path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MobileRacing");
        Directory.CreateDirectory(path);
        return path;
      }
    }

    public static void LoadLevel(int index)
    {
      LoadLevel(Engine.SceneName(index));
    }

    public static void LoadLevel(string name)
    {
      Engine.pendingLoad = new AsyncOperation { scene = name, progress = 1 };
    }

    public static AsyncOperation LoadLevelAsync(string name)
    {
      // In this stub every async load ends on its fourth step (0.25, 0.5, 0.75, 1) whatever the
      // scene, whereas Unity's progress follows the real load.
      return Engine.pendingLoad = new AsyncOperation { scene = name };
    }

    public static void Quit()
    {
      // Only prints and sets a flag here, where Unity closes the player.
      Console.WriteLine("[app] quit");
      Engine.quit = true;
    }
  }

  public static class Screen
  {
    /// <summary>
    /// Fixed, settable numbers in this stub, where Unity reports the device's screen.
    /// </summary>
    public static int width = 1280;
    public static int height = 720;
    public static int sleepTimeout;
  }

  public static class SystemInfo
  {
    public static bool supportsGyroscope = true;
    public static bool supportsAccelerometer = true;
  }

  public enum KeyCode { Escape }

  public class Gyroscope
  {
    public float updateInterval;
    public bool enabled;
    public Vector3 gravity;
  }

  public static class Input
  {
    public static Gyroscope gyro = new Gyroscope();
    public static Vector3 acceleration;
    public static Vector3 mousePosition;
    /// <summary>The Back key, down for one frame.</summary>
    public static bool escapeDown;

    public static bool GetKeyDown(KeyCode key)
    {
      return key == KeyCode.Escape && escapeDown;
    }
  }

  /// <summary>Saved as key=value lines in prefs.txt under persistentDataPath.</summary>
  public static class PlayerPrefs
  {
    static Dictionary<string, string> values;

    static string FilePath
    {
      get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); }
    }

    static Dictionary<string, string> Values
    {
      get
      {
        if (values == null)
        {
          values = new Dictionary<string, string>();
          if (File.Exists(FilePath))
            foreach (var line in File.ReadAllLines(FilePath))
            {
              int eq = line.IndexOf('=');
              if (eq > 0)
                values[line.Substring(0, eq)] = line.Substring(eq + 1);
            }
        }
        return values;
      }
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
      return Values.TryGetValue(key, out var s) && int.TryParse(s, out var v) ? v : defaultValue;
    }

    public static float GetFloat(string key, float defaultValue = 0)
    {
      return Values.TryGetValue(key, out var s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
    }

    public static string GetString(string key, string defaultValue = "")
    {
      return Values.TryGetValue(key, out var s) ? s : defaultValue;
    }

    public static void SetInt(string key, int value)
    {
      Values[key] = value.ToString(CultureInfo.InvariantCulture);
    }

    public static void SetFloat(string key, float value)
    {
      Values[key] = value.ToString(CultureInfo.InvariantCulture);
    }

    public static void SetString(string key, string value)
    {
      Values[key] = value;
    }

    public static void Save()
    {
      File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
    }
  }

  public class TextAsset : Object
  {
    public string text;
  }

  public static class Resources
  {
    /// <summary>A text file under the Resources folder beside the program, path without its
    /// extension.</summary>
    public static Object Load(string path)
    {
      // Only text files become assets here, whereas Unity loads any asset type from the build.
      var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
      var file = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) : null;
      return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
    }
  }

  public static class Shader
  {
    /// <summary>
    /// Does nothing in this stub, whereas Unity loads every shader ahead of use.
    /// </summary>
    public static void WarmupAllShaders()
    {
    }
  }
}
