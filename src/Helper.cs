using System;

public static class Helper
{
  /// <summary>
  /// Reads what StringBuilder.AppendCollection wrote with the same separator.
  /// </summary>
  public static int[] ParseStringToIntArray(string str, char separator = ',')
  {
    if (str.Length == 0)
      return new int[0];
    return Array.ConvertAll(str.Split(separator), int.Parse);
  }
}
