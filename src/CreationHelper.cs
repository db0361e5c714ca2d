using UnityEngine;

public static class CreationHelper
{
  /// <summary>
  /// An instance of the template under the parent, keeping the template's local placement.
  /// </summary>
  public static T SpawnLocal<T>(Object prefab, Transform parent) where T : Component
  {
    var gameObject = (GameObject)Object.Instantiate(prefab);
    gameObject.transform.parent = parent;
    return gameObject.GetComponent<T>();
  }

  public static T SpawnScriptInstance<T>(Transform parent) where T : Component
  {
    var gameObject = new GameObject(typeof(T).Name);
    gameObject.transform.parent = parent;
    return gameObject.AddComponent<T>();
  }
}
