// Stand-in for the analytics plug-in: keeps and prints each screen and event.
using System;
using System.Collections.Generic;

public class GoogleAnalyticsV4
{
  static GoogleAnalyticsV4 instance;
  public List<string> logged = new List<string>();

  public static GoogleAnalyticsV4 getInstance()
  {
    return instance ?? (instance = new GoogleAnalyticsV4());
  }

  public void LogScreen(string title)
  {
    logged.Add("screen " + title);
    Console.WriteLine("[analytics] screen " + title);
  }

  /// <summary>
  /// Drops value, which the plug-in sends with the event.
  /// </summary>
  public void LogEvent(string category, string action, string label, long value)
  {
    logged.Add("event " + category + "/" + action + "/" + label);
    Console.WriteLine("[analytics] event " + category + "/" + action + "/" + label);
  }
}
