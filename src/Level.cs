/// <summary>
/// Holds one level's settings; the LevelNumber and LevelTime setters raise values below 1 to 1,
/// e.g. 0.5 seconds becomes 1.0, but writing the public backing fields skips that.
/// </summary>
public class Level
{
  public string name;
  public string enemies;
  public string WaveOrder;
  public int reward;

  public float m_LevelTime;
  public int m_LevelNr = 1;

  public Level()
  {
    LevelNumber = 1;
    LevelTime = 60.0f;
  }

  public int LevelNumber
  {
    get
    {
      return m_LevelNr;
    }
    set
    {
      m_LevelNr = value;
      if (m_LevelNr < 1)
      {
        m_LevelNr = 1;
      }
    }
  }

  public float LevelTime
  {
    set
    {
      m_LevelTime = value;
      if (m_LevelTime < 1.0f)
      {
        m_LevelTime = 1.0f;
      }
    }
    get
    {
      return m_LevelTime;
    }
  }
}
