/// <summary>
/// The level to play, set by the level selection before the level scene loads.
/// </summary>
public static class LevelData
{
  public static int LevelNr = 1;
}
