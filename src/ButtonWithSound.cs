using UnityEngine;

/// <summary>
/// Plays the button sound and sends its action name, an *Action method, to the target.
/// </summary>
public class ButtonWithSound : Touchable
{
  public GameObject target;
  public string action;

  public override void OnTouchDown()
  {
    AudioControl.instance.Play(SoundType.Button);
    target.SendMessage(action);
  }
}
