using UnityEngine;

/// <summary>
/// Swipe steering: a drag gives -1 (left edge of the screen) to 1 (right edge); release gives 0.
/// </summary>
public class SteeringSlider : Touchable
{
  public float value;

  public override void OnTouchDrag()
  {
    value = Mathf.Clamp(Input.mousePosition.x / Screen.width * 2 - 1, -1, 1);
  }

  public override void OnTouchUp()
  {
    value = 0;
  }
}
