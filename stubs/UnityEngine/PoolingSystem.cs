// Stand-in for the pooling plug-in that the scripts call (PoolingSystem, DestroyAPS): one pool for
// the loaded scene, which hands out inactive pooled copies again before it copies a registered asset.
using UnityEngine;

public class PoolingSystem
{
  internal static PoolingSystem instance;
  readonly List<KeyValuePair<string, GameObject>> pooled = new List<KeyValuePair<string, GameObject>>();

  public static PoolingSystem Instance { get { return instance ??= new PoolingSystem(); } }

  public GameObject InstantiateAPS(string itemName, Vector3 position, Quaternion rotation)
  {
    foreach (KeyValuePair<string, GameObject> item in pooled)
    {
      if (item.Key == itemName && !item.Value.activeSelf)
      {
        item.Value.transform.position = position;
        item.Value.transform.rotation = rotation;
        item.Value.SetActive(true);
        return item.Value;
      }
    }
    GameObject copy = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(itemName, typeof(GameObject)), position, rotation);
    pooled.Add(new KeyValuePair<string, GameObject>(itemName, copy));
    return copy;
  }

  internal bool holds(GameObject obj)
  {
    return pooled.Any(item => item.Value == obj);
  }
}

public static class PoolingSystemExtensions
{
  // A pooled object is put away to be handed out again; any other is destroyed.
  public static void DestroyAPS(this GameObject obj)
  {
    if (PoolingSystem.Instance.holds(obj))
    {
      obj.SetActive(false);
    }
    else
    {
      UnityEngine.Object.Destroy(obj);
    }
  }
}
