/// <summary>
/// Wins and losses of this run of the game.
/// </summary>
public static class SessionInfo
{
  public static int gamesWon, gamesLost;

  public static void GameWon()
  {
    gamesWon++;
  }

  public static void GameLost()
  {
    gamesLost++;
  }
}
