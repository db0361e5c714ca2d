// Stand-ins for the vehicle physics and camera rig: the car is moved plainly along its heading by
// the inputs it is handed; cameras follow their target; the settings menu shows or hides.
using System;
using UnityEngine;

public class Drivetrain : MonoBehaviour
{
  public float throttle, brake, steering;
  public bool handbrake;
  public int gear = 1;
  /// <summary>Metres per second.</summary>
  public float speed;
  public float acceleration = 12, maxSpeed = 80, turnRate = 60;

  public void ShiftUp()
  {
    gear = Math.Min(gear + 1, 6);
  }

  public void ShiftDown()
  {
    gear = Math.Max(gear - 1, 1);
  }

  void Update()
  {
    float dt = Time.deltaTime;
    speed += (throttle * acceleration - brake * acceleration * 2 - (handbrake ? acceleration * 3 : 0)) * dt;
    speed = Mathf.Clamp(speed, 0, maxSpeed);
    transform.Rotate(0, steering * turnRate * dt, 0);
    transform.position = transform.position + transform.forward * (speed * dt);
  }
}

public class CarDynamics : MonoBehaviour
{
  public void ResetCarPosition(Vector3 position, Vector3 eulerAngles)
  {
    transform.position = position;
    transform.eulerAngles = eulerAngles;
    GetComponent<Drivetrain>().speed = 0;
    Console.WriteLine("[car] reset to " + position);
  }
}

public class CarCameras : MonoBehaviour
{
  public Transform target;

  void LateUpdate()
  {
    if (target)
      transform.position = target.position;
  }
}

public class CarCamerasController : MonoBehaviour
{
  public Transform target;

  public void SetCamera(int index, Transform target, bool smooth)
  {
    this.target = target;
    Console.WriteLine("[camera] " + index + " follows " + target.name);
  }
}

public class SettingsMenu : MonoBehaviour
{
  public GameObject car;

  public void InitWithCar(GameObject car)
  {
    this.car = car;
  }

  public void ToggleAction()
  {
    gameObject.SetActive(!gameObject.activeSelf);
    Console.WriteLine("[settings] " + (gameObject.activeSelf ? "shown for " + car.name : "hidden"));
  }
}
