using System.Collections;
using UnityEngine;

public class UIControl : MonoBehaviour
{
  public SpeedDisplay speedDisplay;
  public RaceFinishedOverlay raceFinishedOverlay;
  public WrongWayDisplay wrongWayDisplay;
  public TextMesh countdown;
  /// <summary>
  /// The driving controls, shown once the race starts.
  /// </summary>
  public GameObject controls;

  public void Init(GameController controller)
  {
    controls.SetActive(false);
    raceFinishedOverlay.Toggle(false);
  }

  /// <summary>
  /// 3, 2, 1 and GO, a second each, over the four seconds before the start.
  /// </summary>
  public void PlayCountdown()
  {
    this.StartCoroutine(Countdown);
  }

  IEnumerator Countdown()
  {
    for (int i = 3; i > 0; i--)
    {
      countdown.text = i.ToString();
      yield return new WaitForSeconds(1);
    }
    countdown.text = "GO";
  }

  public void SetForRaceStarted()
  {
    countdown.gameObject.SetActive(false);
    controls.SetActive(true);
  }
}
