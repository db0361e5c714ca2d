/// <summary>
/// AudioControl.Play uses the member's name as the clip name.
/// </summary>
public enum SoundType
{
  Button
}
