/*
 * Shows the sign on Play and schedules Hide after showTime seconds through Reinvoke.
 */
using UnityEngine;

public class WrongWayDisplay : MonoBehaviour
{
  public GameObject sign;
  public float showTime = 2;

  public void Play()
  {
    sign.SetActive(true);
    this.Reinvoke(Hide, showTime);
  }

  void Hide()
  {
    sign.SetActive(false);
  }
}
