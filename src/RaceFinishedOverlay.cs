/*
 * Writes one finisher per row and shows or hides the results; place 0 fills row 0 as "1. name...".
 */
using UnityEngine;

public class RaceFinishedOverlay : MonoBehaviour
{
  /// <summary>
  /// One row a place.
  /// </summary>
  public TextMesh[] rows;

  public void SetFinished(int place, string name, bool isPlayer, string totalTime, string bestLapTime)
  {
    rows[place].text = (place + 1) + ". " + name + " " + totalTime + " (best lap " + bestLapTime + ")" + (isPlayer ? " <" : "");
  }

  public void Toggle(bool show)
  {
    gameObject.SetActive(show);
  }
}
