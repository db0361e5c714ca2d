/*
 * Small helpers on built-in types: joining and trimming text, random picks and shuffles, and timed
 * calls. Invoke and InvokeRepeating start a new coroutine on the script at every call. Reinvoke
 * and RestartCoroutine go through Track, which stops the coroutine last stored for the same script
 * and delegate before storing the new one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class ExtensionMethods
{
  // Pending invokes and restartable coroutines, by script and method.
  static Dictionary<(MonoBehaviour, Delegate), Coroutine> running = new Dictionary<(MonoBehaviour, Delegate), Coroutine>();

  public static int ToBit(this bool value)
  {
    return value ? 1 : 0;
  }

  /// <summary>
  /// The separator goes only between items, and an empty collection appends nothing;
  /// Helper.ParseStringToIntArray reads the text back.
  /// </summary>
  public static StringBuilder AppendCollection<T>(this StringBuilder builder, IEnumerable<T> collection, char separator = ',')
  {
    bool first = true;
    foreach (var item in collection)
    {
      if (!first)
        builder.Append(separator);
      builder.Append(item);
      first = false;
    }
    return builder;
  }

  public static StringBuilder RemoveLast(this StringBuilder builder)
  {
    if (builder.Length > 0)
      builder.Length--;
    return builder;
  }

  public static T GetRandom<T>(this T[] array)
  {
    // The integer Random.Range excludes its maximum, so any index from 0 to Length-1 can be
    // picked.
    return array[UnityEngine.Random.Range(0, array.Length)];
  }

  public static void Shuffle<T>(this T[] array)
  {
    // Swapping each slot with a random slot at or below it gives every order the same chance.
    for (int i = array.Length - 1; i > 0; i--)
    {
      int j = UnityEngine.Random.Range(0, i + 1);
      T swap = array[i];
      array[i] = array[j];
      array[j] = swap;
    }
  }

  public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
  {
    return gameObject.GetComponent<T>() ?? gameObject.AddComponent<T>();
  }

  public static Coroutine StartCoroutine(this MonoBehaviour script, Func<IEnumerator> routine)
  {
    return script.StartCoroutine(routine());
  }

  public static Coroutine RestartCoroutine(this MonoBehaviour script, Func<IEnumerator> routine)
  {
    // Tracking is keyed by delegate equality, so a later call must pass an equal delegate to stop
    // the earlier run.
    return Track(script, routine, routine());
  }

  public static void Invoke(this MonoBehaviour script, Action method, float delay)
  {
    // A repeat rate of -1 makes Delayed call the method once and end.
    script.StartCoroutine(Delayed(method, delay, -1));
  }

  public static void InvokeRepeating(this MonoBehaviour script, Action method, float delay, float repeatRate)
  {
    script.StartCoroutine(Delayed(method, delay, repeatRate));
  }

  /// <summary>
  /// Cancels a pending call of the method and schedules it again.
  /// </summary>
  public static void Reinvoke(this MonoBehaviour script, Action method, float delay)
  {
    Track(script, method, Delayed(method, delay, -1));
  }

  static Coroutine Track(MonoBehaviour script, Delegate method, IEnumerator routine)
  {
    Coroutine previous;
    if (running.TryGetValue((script, method), out previous))
      script.StopCoroutine(previous);
    return running[(script, method)] = script.StartCoroutine(routine);
  }

  static IEnumerator Delayed(Action method, float delay, float repeatRate)
  {
    yield return new WaitForSeconds(delay);
    method();
    while (repeatRate >= 0)
    {
      yield return new WaitForSeconds(repeatRate);
      method();
    }
  }

  public static void SetAlpha(this Material material, float alpha)
  {
    // Color is a struct copy, so the changed copy has to be assigned back.
    var color = material.color;
    color.a = alpha;
    material.color = color;
  }

  public static void SetLocalPositionX(this Transform transform, float x)
  {
    var position = transform.localPosition;
    position.x = x;
    transform.localPosition = position;
  }
}
