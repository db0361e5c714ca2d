/// <summary>
/// Pressed from touch down to touch up.
/// </summary>
public class BoolButton : Touchable
{
  public bool pressed;

  public override void OnTouchDown()
  {
    pressed = true;
  }

  public override void OnTouchUp()
  {
    pressed = false;
  }
}
