/*
 * Forwards a car's speed, acceleration and handling values to three stat bars, one bar per stat.
 */
using UnityEngine;

public class CarStatsDisplay : MonoBehaviour
{
  public StatBars speedBar, accelBar, handlingBar;

  public void SetStats(float speed, float accel, float handling)
  {
    speedBar.SetProgress(speed);
    accelBar.SetProgress(accel);
    handlingBar.SetProgress(handling);
  }
}
