/// <summary>
/// The order of PlayerStats' car rows and of the six skin slots.
/// </summary>
public enum CarModel
{
  Blaze, Bullet, R18, Sunstorm, Tsunami, Vice
}
