// Starts the game as the engine would: opens a scene (default "Loader"), then reads commands.
using System;
using UnityEngine;

public static class Program
{
  public static void Main(string[] args)
  {
    string scene = "Loader";
    foreach (var arg in args)
      if (arg == "--record")
        Global.startRecordingOnLoad = true;
      else
        scene = arg;

    Scenes.Register();
    Engine.LoadScene(scene);
    Engine.Frame();

    string line;
    while ((line = Console.ReadLine()) != null)
    {
      try
      {
        if (!Host.Command(line))
          break;
      }
      catch (Exception e)
      {
        Console.WriteLine("error: " + e.Message);
      }
    }
  }
}
