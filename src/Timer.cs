using UnityEngine;

/// <summary>
/// The race clock: time is the game time since Run, 0 before it.
/// </summary>
public class Timer : MonoBehaviour
{
  public static float time;

  float startTime;
  bool running;

  void Awake()
  {
    time = 0;
  }

  public void Run()
  {
    startTime = Time.time;
    running = true;
  }

  void Update()
  {
    if (running)
      time = Time.time - startTime;
  }
}
