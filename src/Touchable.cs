using UnityEngine;

/// <summary>
/// Receives the engine's mouse messages, which also stand for touches.
/// </summary>
public class Touchable : MonoBehaviour
{
  public virtual void OnTouchDown()
  {
  }

  public virtual void OnTouchDrag()
  {
  }

  public virtual void OnTouchUp()
  {
  }

  void OnMouseDown()
  {
    OnTouchDown();
  }

  void OnMouseDrag()
  {
    OnTouchDrag();
  }

  void OnMouseUp()
  {
    OnTouchUp();
  }
}
