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
    return find<Text>(name).text;
  }

  // Loads the level, picks the skills and presses Start.
  protected static void play(int level, params string[] skills)
  {
    run("load level " + level);
    foreach (string skill in skills)
    {
      run("press " + skill);
    }
    run("press Start");
  }

  protected static GameController game()
  {
    return GameObject.FindWithTag("GameController").GetComponent<GameController>();
  }

  protected static PlayerModel player()
  {
    return game().getPlrCtrl().Player;
  }

  protected static T[] all<T>() where T : UnityEngine.Object
  {
    return UnityEngine.Object.FindObjectsOfType<T>();
  }

  protected static T find<T>(string name)
  {
    return GameObject.Find(name).GetComponent<T>();
  }
}
