/*
 * Keeps one handler object alive across scene loads and a static stack of back handlers, and
 * Escape calls only the top one.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Back key goes to the most recently registered handler that is still registered.
/// </summary>
public class EscapeButtonHandler : MonoBehaviour
{
  static EscapeButtonHandler instance;
  static List<IEscapeBackable> handlers = new List<IEscapeBackable>();

  public static void Init()
  {
    if (instance)
      return;

    // Spawned at the root so that it can survive scene loads.
    instance = CreationHelper.SpawnScriptInstance<EscapeButtonHandler>(null);
    DontDestroyOnLoad(instance.gameObject);
  }

  public static void Register(IEscapeBackable handler)
  {
    // Removing first moves a re-registered handler to the top instead of listing it twice.
    handlers.Remove(handler);
    handlers.Add(handler);
  }

  public static void Deregister(IEscapeBackable handler)
  {
    handlers.Remove(handler);
  }

  void Update()
  {
    if (Input.GetKeyDown(KeyCode.Escape) && handlers.Count > 0)
      handlers[handlers.Count - 1].EscapeButtonAction();
  }
}
