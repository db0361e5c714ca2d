using UnityEngine;

public class CarResourceManager : MonoBehaviour
{
  public static CarResourceManager Create(Transform parent)
  {
    return CreationHelper.SpawnScriptInstance<CarResourceManager>(parent);
  }

  /// <summary>
  /// Builds the car for a race entrant: its model with the skin, the vehicle parts, and for the
  /// player a CarController that stays off until the race starts.
  /// </summary>
  public Car SpawnCar(int index, CarInfo carInfo, bool isPlayer)
  {
    var carObject = new GameObject("Car" + index);
    var model = new GameObject(carInfo.model.ToString());
    model.transform.parent = carObject.transform;
    model.AddComponent<Renderer>().material = new Material(carInfo.model + " skin " + carInfo.skin);

    carObject.AddComponent<Drivetrain>();
    carObject.AddComponent<CarDynamics>();
    if (isPlayer)
      carObject.AddComponent<CarController>().enabled = false;

    var car = carObject.AddComponent<Car>();
    car.type = carInfo.model;
    car.playerName = carInfo.name;
    return car;
  }
}
