/*
 * Tags a spawned car with its model and entrant's name.
 */
using UnityEngine;

public class Car : MonoBehaviour
{
  public CarModel type;
  public string playerName;
}
