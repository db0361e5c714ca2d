/*
 * Describes one racer's car as a model, a skin index and a display name. Its constructors pick at
 * random whatever is not given.
 */
using UnityEngine;

public class CarInfo
{
  public CarModel model;
  public int skin;
  public string name;

  public CarInfo()
  {
    // Integer Range excludes the max, so this picks a model value from 0 to 5 and a skin from 0 to
    // 3.
    model = (CarModel)Random.Range(0, 6);
    skin = Random.Range(0, 4);
  }

  public CarInfo(CarModel model)
  {
    this.model = model;
    skin = Random.Range(0, 4);
  }

  public CarInfo(CarModel model, int skin)
  {
    this.model = model;
    this.skin = Mathf.Clamp(skin, 0, 3);
  }

  public static CarInfo GetRandomUpToMidTier()
  {
    CarModel car = CarModel.Tsunami;
    // Gives 0 to 4. A 4 falls to default and keeps Tsunami, so Bullet, Blaze, Sunstorm, Vice and
    // Tsunami each have a one-in-five chance.
    switch (Random.Range(0, 5))
    {
      case 0:
        car = CarModel.Bullet;
        break;
      case 1:
        car = CarModel.Blaze;
        break;
      case 2:
        car = CarModel.Sunstorm;
        break;
      case 3:
        car = CarModel.Vice;
        break;
      default:
        break;
    }

    return new CarInfo(car);
  }
}
