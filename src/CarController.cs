/*
 * Each frame copies the mobile buttons into the sibling Drivetrain: throttle and brake as 0 or 1,
 * the handbrake, and steering from the gyro or the swipe slider by option. Gears shift only on the
 * frame a press begins.
 */
using UnityEngine;

/// <summary>
/// Hands the player's input to the car's Drivetrain each frame while enabled.
/// </summary>
public class CarController : MonoBehaviour
{
  Drivetrain drivetrain;
  bool gearUpWasPressed, gearDownWasPressed;

  void Awake()
  {
    drivetrain = GetComponent<Drivetrain>();
  }

  void Update()
  {
    var buttons = MobileControllerButtons.instance;
    drivetrain.throttle = buttons.throttleButton.pressed ? 1 : 0;
    drivetrain.brake = buttons.brakeButton.pressed ? 1 : 0;
    drivetrain.handbrake = buttons.handbrakeButton.pressed;

    // A gear changes once a press.
    if (buttons.gearUpButton.pressed && !gearUpWasPressed)
      drivetrain.ShiftUp();
    if (buttons.gearDownButton.pressed && !gearDownWasPressed)
      drivetrain.ShiftDown();
    gearUpWasPressed = buttons.gearUpButton.pressed;
    gearDownWasPressed = buttons.gearDownButton.pressed;

    drivetrain.steering = Options.SteeringWithGyro ? GyroControl.Instance.currentInput : buttons.steeringSlider.value;
  }

  public void Toggle(bool enable)
  {
    enabled = enable;
    // Once Update stops, the last throttle would stay set on the Drivetrain, so it is cleared
    // here.
    if (!enable)
      drivetrain.throttle = 0;
  }
}
