/*
 * After Init, each frame shows the drivetrain speed in whole km/h and keeps the highest value.
 */
using UnityEngine;

public class SpeedDisplay : MonoBehaviour
{
  public TextMesh text;
  /// <summary>
  /// The highest speed shown, in km/h.
  /// </summary>
  public int achievedMaxSpeed;

  Drivetrain drivetrain;

  public void Init(Drivetrain drivetrain)
  {
    this.drivetrain = drivetrain;
  }

  void Update()
  {
    if (drivetrain == null)
      return;

    // Multiplying by 3.6 turns m/s into km/h: 25 gives 90.
    int speed = Mathf.RoundToInt(drivetrain.speed * 3.6f);
    text.text = speed + " km/h";
    if (speed > achievedMaxSpeed)
      achievedMaxSpeed = speed;
  }
}
