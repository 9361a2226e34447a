// Stand-in for the PlayerPrefsX plug-in that the scripts call: arrays kept in PlayerPrefs, each as
// one string under its key; a missing key reads as an empty array.
using System.Globalization;
using UnityEngine;

public static class PlayerPrefsX
{
  static string[] items(string key)
  {
    string saved = PlayerPrefs.GetString(key);
    return saved == "" ? new string[0] : saved.Split('\n');
  }

  public static string[] GetStringArray(string key)
  {
    return items(key);
  }

  public static void SetStringArray(string key, string[] value)
  {
    PlayerPrefs.SetString(key, string.Join("\n", value));
  }

  public static float[] GetFloatArray(string key)
  {
    return items(key).Select(i => float.Parse(i, CultureInfo.InvariantCulture)).ToArray();
  }

  public static void SetFloatArray(string key, float[] value)
  {
    PlayerPrefs.SetString(key, string.Join("\n", value.Select(v => v.ToString(CultureInfo.InvariantCulture))));
  }

  public static bool[] GetBoolArray(string key)
  {
    return items(key).Select(bool.Parse).ToArray();
  }

  public static void SetBoolArray(string key, bool[] value)
  {
    PlayerPrefs.SetString(key, string.Join("\n", value));
  }
}
