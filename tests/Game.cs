// Starts the game for a test as the example does: a fresh save folder, the engine and the game's
// static state as at a new start, the example's scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
  static Dictionary<FieldInfo, object> firstValues;
  static MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

  /// <summary>Puts every static field of the engine, the game and the example back to its value at
  /// the first call: collections emptied, plain objects copied afresh.</summary>
  public static void Reset(bool newFolder = true)
  {
    if (newFolder)
      Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "racing-tests", Guid.NewGuid().ToString()));
    if (firstValues == null)
      firstValues = new[] { typeof(Engine), typeof(Global), typeof(Scenes) }.SelectMany(a => a.Assembly.GetTypes())
        .Where(type => !type.ContainsGenericParameters)
        .SelectMany(type => type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(field => !field.IsLiteral && !field.IsInitOnly)
        .ToDictionary(field => field, field => Copy(field.GetValue(null)));
    foreach (var first in firstValues)
    {
      var clear = first.Value?.GetType().GetMethod("Clear", Type.EmptyTypes);
      clear?.Invoke(first.Value, null);
      first.Key.SetValue(null, clear != null ? first.Value : Copy(first.Value));
    }
    Scenes.Register();
  }

  static object Copy(object value)
  {
    return value == null || value is string || value is Delegate || value.GetType().GetMethod("Clear", Type.EmptyTypes) != null ? value : clone.Invoke(value, null);
  }

  /// <summary>Opens a scene on a fresh start; Loader waits behind its gate unless opened.</summary>
  public static void Open(string scene, bool reset = true)
  {
    if (reset)
      Reset();
    Engine.LoadScene(scene);
    Engine.Frame();
  }

  /// <summary>What the game and its stand-ins print while the action runs.</summary>
  public static string Output(Action action)
  {
    var before = Console.Out;
    var text = new StringWriter();
    Console.SetOut(text);
    try { action(); }
    finally { Console.SetOut(before); }
    return text.ToString();
  }

  public static T Get<T>(string name) where T : class
  {
    return Host.Find(name).GetComponent<T>();
  }

  public static bool Shown(string name)
  {
    return GameObject.Find(name) != null;
  }

  public static string Text(string name)
  {
    return Get<TextMesh>(name).text;
  }
}
