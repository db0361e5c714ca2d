/*
 * Per-car data the select pane shows and applies: model, skinnable material and textures, name,
 * stats and price.
 */
using UnityEngine;

public class CarDetails : MonoBehaviour {
  public GameObject model;
  public Material mat;
  public Texture2D[] skins;
  public string carName;
  public float speedStat;
  public float accelStat;
  public float handlingStat;
  public int price;
}
