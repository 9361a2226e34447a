using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's scene, time and PlayerPrefs are global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene, empty PlayerPrefs and a running clock, and plays through
/// the example's own commands and scenes.
/// </summary>
public abstract class GameTest
{
  protected GameTest()
  {
    Engine.Unload();
    PlayerPrefs.DeleteAll();
    Time.timeScale = 1;
    UnityEngine.Random.InitState(7);
  }

  protected static void run(params string[] commands)
  {
    foreach (string command in commands)
    {
      Host.Run(command);
    }
  }

  protected static void newPilot(string name)
  {
    run("load menu", "press Create", "type " + name);
  }

  protected static string text(string name)
  {
    return GameObject.Find(name).GetComponent<Text>().text;
  }

  protected static GameController game()
  {
    return GameObject.FindWithTag("GameController").GetComponent<GameController>();
  }
}
