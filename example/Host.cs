/*
 * Plays one text command on the headless engine. The first word picks the action and the rest of
 * the line is its argument. Scenes are built through Scenes, controls are looked up with
 * FindObjectsOfType, and time passes through Engine.Step. Whatever the command, and also when it
 * throws, one more frame of 0.05 seconds runs afterwards and PlayerPrefs is saved.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of the engine: loads scenes, delivers clicks, typing and picks, keeps frames
/// running between commands, and prints what the screen shows.
/// </summary>
public static class Host
{
  public const float frame = 0.05f;

  public static void Run(string line)
  {
    // A count of 2 keeps the spaces inside the argument, so "load level 3" gives "load" and "level
    // 3"; a blank line gives one empty word, which does nothing.
    string[] words = line.Trim().Split(' ', 2);
    string arg = words.Length > 1 ? words[1] : "";
    try
    {
      switch (words[0])
      {
        case "load":
          load(arg);
          break;
        case "press":
          press(arg);
          break;
        case "type":
          // First throws when no input field is found, and the catch below reports that as the
          // command failing.
          InputField field = controls<InputField>().First();
          field.text = arg;
          field.onEndEdit.Invoke(arg);
          break;
        case "pick":
          controls<Dropdown>().First().value = int.Parse(arg);
          break;
        case "wait":
          // The bound is seconds over frame length, so "wait 1" runs 20 frames and "wait 0.12"
          // runs 3 (0.12 / 0.05 = 2.4), plus the frame that follows every command.
          for (int i = 0; i < float.Parse(arg) / frame; i++)
          {
            Engine.Step(frame);
          }
          break;
        case "show":
          show();
          break;
        case "":
          break;
        default:
          Console.WriteLine("unknown command: " + line);
          break;
      }
    }
    catch (Exception e)
    {
      Console.WriteLine("cannot do '" + line + "': " + e.Message);
    }
    Engine.Step(frame);
    PlayerPrefs.Save();
  }

  static T[] controls<T>() where T : UnityEngine.Object
  {
    return UnityEngine.Object.FindObjectsOfType<T>();
  }

  static void load(string scene)
  {
    if (scene == "menu")
    {
      Scenes.Menu();
    }
    else if (scene == "hangar")
    {
      Scenes.Hangar();
    }
    else if (scene.StartsWith("level "))
    {
      Scenes.Level(int.Parse(scene.Substring(6)));
    }
    else
    {
      Console.WriteLine("no scene " + scene);
    }
  }

  static void press(string name)
  {
    Button button = controls<Button>().FirstOrDefault(b => b.name == name);
    if (button == null)
    {
      Console.WriteLine("no button " + name);
    }
    else if (!button.interactable)
    {
      Console.WriteLine(name + " cannot be pressed");
    }
    else
    {
      button.onClick.Invoke();
    }
  }

  static void show()
  {
    foreach (Text t in controls<Text>())
    {
      Console.WriteLine(t.name + ": " + t.text);
    }
    foreach (TextMesh t in controls<TextMesh>())
    {
      Console.WriteLine(t.name + ": " + t.text);
    }
    foreach (Image i in controls<Image>())
    {
      // A fill other than 1 prints with two decimals, as in "Healthbar: image, filled 0.40", and a
      // disabled image adds ", hidden".
      Console.WriteLine(i.name + ": image" + (i.fillAmount != 1 ? ", filled " + i.fillAmount.ToString("0.00") : "") + (i.enabled ? "" : ", hidden"));
    }
    foreach (Dropdown d in controls<Dropdown>())
    {
      Console.WriteLine(d.name + ": choice " + d.value + " of [" + string.Join(", ", d.options.Select(o => o.text)) + "]");
    }
    foreach (Button b in controls<Button>())
    {
      Console.WriteLine("[" + b.name + "]" + (b.interactable ? "" : " cannot be pressed"));
    }
    if (Engine.selected != null && Engine.selected.gameObject.activeInHierarchy)
    {
      Console.WriteLine("selected: " + Engine.selected.name);
    }
  }
}
