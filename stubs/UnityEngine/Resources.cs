// Stand-in for the Unity engine's Resources and PlayerPrefs. Resources answers the assets that the
// host registered (Resources.Add), and a blank placeholder for missing art. PlayerPrefs keeps its
// keys in a plain text file in the working folder.
using System.Text.Json;

namespace UnityEngine
{
  public static class Resources
  {
    internal static readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();

    // Registers an asset under its path; the object leaves the scene, as assets are not scene objects.
    public static void Add(string path, GameObject asset)
    {
      assets[path] = outOfScene(asset);
    }

    static GameObject outOfScene(GameObject asset)
    {
      Engine.objects.Remove(asset);
      asset.inScene = false;
      return asset;
    }

    public static Object Load(string path)
    {
      return Load(path, typeof(Object));
    }

    public static T Load<T>(string path) where T : Object
    {
      return (T)Load(path, typeof(T));
    }

    public static Object Load(string path, Type type)
    {
      if (assets.TryGetValue(path, out GameObject asset))
      {
        return typeof(Component).IsAssignableFrom(type) ? asset.GetComponent(type) : asset;
      }
      if (type == typeof(Sprite))
      {
        return new Sprite();
      }
      if (type.IsAssignableFrom(typeof(GameObject)))
      {
        return outOfScene(new GameObject(path.Split('/').Last()));
      }
      return null;
    }
  }

  public static class PlayerPrefs
  {
    const string file = "PlayerPrefs.txt";

    class Keys
    {
      public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
      public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
    }

    static Keys keys;

    static Keys saved
    {
      get
      {
        if (keys == null)
        {
          keys = File.Exists(file) ? JsonSerializer.Deserialize<Keys>(File.ReadAllText(file)) : new Keys();
        }
        return keys;
      }
    }

    public static int GetInt(string key)
    {
      return saved.ints.GetValueOrDefault(key);
    }

    public static void SetInt(string key, int value)
    {
      saved.ints[key] = value;
    }

    public static string GetString(string key)
    {
      return saved.strings.GetValueOrDefault(key, "");
    }

    public static void SetString(string key, string value)
    {
      saved.strings[key] = value;
    }

    public static void DeleteAll()
    {
      keys = new Keys();
    }

    public static void Save()
    {
      File.WriteAllText(file, JsonSerializer.Serialize(saved));
    }
  }
}
