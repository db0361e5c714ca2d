namespace EventExtensions
{
  public delegate void EventDelegate();

  public static class EventDelegateExtensions
  {
    /// <summary>
    /// Calls every listener; with no listener nothing happens.
    /// </summary>
    public static void Fire(this EventDelegate eventDelegate)
    {
      if (eventDelegate != null)
        eventDelegate();
    }
  }
}
