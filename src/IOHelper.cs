/*
 * Creates a directory only when it is not already present.
 */
using System.IO;

public static class IOHelper
{
  public static void CreateDirIfDoesntExist(string path)
  {
    if (!Directory.Exists(path))
      Directory.CreateDirectory(path);
  }
}
