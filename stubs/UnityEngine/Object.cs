// Stand-in for the Unity engine's scene objects: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, headless, with the members that the game's scripts and the example
// host call.
using System.Reflection;

namespace UnityEngine
{
  /// <summary>
  /// Object has no == overload here, so a destroyed object still compares unequal to null, unlike
  /// Unity, where a destroyed object compares equal to null.
  /// </summary>
  public class Object
  {
    public virtual string name { get; set; }

    public static Object Instantiate(Object original)
    {
      GameObject source = original as GameObject ?? ((Component)original).gameObject;
      Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
      GameObject copy = clone(source, null, copies);
      copy.name = source.name + "(Clone)";
      foreach (KeyValuePair<Object, Object> pair in copies)
      {
        if (pair.Key is Component && !(pair.Key is Transform))
        {
          copyFields(pair.Key, pair.Value, copies);
        }
      }
      return copies[original];
    }

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
      Object copy = Instantiate(original);
      Transform root = copy is GameObject o ? o.transform : ((Component)copy).transform;
      root.position = position;
      root.rotation = rotation;
      return copy;
    }

    public static T Instantiate<T>(T original) where T : Object
    {
      return (T)Instantiate((Object)original);
    }

    static GameObject clone(GameObject source, Transform parent, Dictionary<Object, Object> copies)
    {
      GameObject copy = new GameObject(source.name);
      copy.tag = source.tag;
      copy.SetActive(source.activeSelf);
      copy.transform.attach(parent);
      copy.transform.localPosition = source.transform.localPosition;
      copy.transform.localRotation = source.transform.localRotation;
      copy.transform.localScale = source.transform.localScale;
      copies[source] = copy;
      copies[source.transform] = copy.transform;
      foreach (Component c in source.components)
      {
        if (!(c is Transform))
        {
          copies[c] = copy.AddComponent(c.GetType());
        }
      }
      foreach (Transform child in source.transform.children)
      {
        clone(child.gameObject, copy.transform, copies);
      }
      return copy;
    }

    // Public fields are copied as the engine serializes them: values, strings, engine objects (those
    // inside the copied hierarchy point at their copies) and arrays. Other reference types keep
    // what the new instance's own initializer gave them.
    static void copyFields(Object from, Object to, Dictionary<Object, Object> copies)
    {
      // Only public fields are read here, so private fields marked SerializeField are not copied
      // and public fields marked NonSerialized are. Unity does the reverse for both.
      foreach (FieldInfo field in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
      {
        object value = field.GetValue(from);
        if (value is Array array)
        {
          Array copy = (Array)array.Clone();
          for (int i = 0; i < copy.Length; i++)
          {
            copy.SetValue(copyValue(array.GetValue(i), copies), i);
          }
          field.SetValue(to, copy);
        }
        else if (value == null || value is string || value is Object || value.GetType().IsValueType)
        {
          field.SetValue(to, copyValue(value, copies));
        }
      }
    }

    static object copyValue(object value, Dictionary<Object, Object> copies)
    {
      return value is Object o && copies.TryGetValue(o, out Object copy) ? copy : value;
    }

    // Removes a game object at the end of the current frame, or once t seconds of game time pass.
    public static void Destroy(Object obj, float t = 0)
    {
      // The cast fails for a component, so only a game object can be passed here. In Unity,
      // destroying a component removes just that component.
      Engine.destroy((GameObject)obj, t);
    }

    /// <summary>
    /// Only components are searched, so asking for GameObject gives an empty array, unlike Unity,
    /// which returns the scene's game objects.
    /// </summary>
    public static T[] FindObjectsOfType<T>() where T : Object
    {
      return Engine.active().SelectMany(o => o.components.OfType<T>()).ToArray();
    }
  }

  public sealed class GameObject : Object
  {
    internal readonly List<Component> components = new List<Component>();
    internal bool inScene = true;
    internal readonly int id = Engine.nextId++;
    /// <summary>
    /// Any string is accepted as a tag here, and an unknown tag finds nothing, unlike Unity, which
    /// throws for a tag that is not defined.
    /// </summary>
    public string tag = "Untagged";

    public GameObject() : this("New Game Object")
    {
    }

    public GameObject(string name, params Type[] components)
    {
      this.name = name;
      transform = new Transform();
      transform.gameObject = this;
      this.components.Add(transform);
      Engine.objects.Add(this);
      foreach (Type type in components)
      {
        AddComponent(type);
      }
    }

    public Transform transform { get; }
    public GameObject gameObject { get { return this; } }
    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

    public void SetActive(bool value)
    {
      activeSelf = value;
    }

    public T AddComponent<T>() where T : Component
    {
      return (T)AddComponent(typeof(T));
    }

    public Component AddComponent(Type type)
    {
      Component c = (Component)Activator.CreateInstance(type);
      c.gameObject = this;
      components.Add(c);
      if (c is MonoBehaviour behaviour)
      {
        Engine.behaviours.Add(behaviour);
      }
      return c;
    }

    public T GetComponent<T>()
    {
      return components.OfType<T>().FirstOrDefault();
    }

    public Component GetComponent(Type type)
    {
      return components.FirstOrDefault(type.IsInstanceOfType);
    }

    // Searches this object, then its children in order; unless includeInactive is set, an object
    // that is not active in the hierarchy is skipped together with everything under it.
    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
      List<T> found = new List<T>();
      if (includeInactive || activeInHierarchy)
      {
        found.AddRange(components.OfType<T>());
        foreach (Transform child in transform.children)
        {
          found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
        }
      }
      return found.ToArray();
    }

    public T GetComponentInChildren<T>()
    {
      return GetComponentsInChildren<T>().FirstOrDefault();
    }

    /// <summary>
    /// The name is compared whole, so a path with '/' matches only an object whose name holds it,
    /// unlike Unity, which follows such a path down the hierarchy.
    /// </summary>
    public static GameObject Find(string name)
    {
      return Engine.active().FirstOrDefault(o => o.name == name);
    }

    public static GameObject FindWithTag(string tag)
    {
      return FindGameObjectWithTag(tag);
    }

    public static GameObject FindGameObjectWithTag(string tag)
    {
      return Engine.active().FirstOrDefault(o => o.tag == tag);
    }

    public static GameObject[] FindGameObjectsWithTag(string tag)
    {
      return Engine.active().Where(o => o.tag == tag).ToArray();
    }
  }

  public class Component : Object
  {
    public GameObject gameObject { get; internal set; }
    public Transform transform { get { return gameObject.transform; } }
    public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

    public T GetComponent<T>()
    {
      return gameObject.GetComponent<T>();
    }

    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
      return gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public T GetComponentInChildren<T>()
    {
      return gameObject.GetComponentInChildren<T>();
    }
  }

  public class Behaviour : Component
  {
    public bool enabled = true;
  }

  public class MonoBehaviour : Behaviour
  {
    internal bool started;

    public void Invoke(string methodName, float time)
    {
      Engine.invoke(this, methodName, time, -1);
    }

    // As in the engine, a repeat rate of 0.00001 s or less is refused.
    public void InvokeRepeating(string methodName, float time, float repeatRate)
    {
      if (repeatRate <= 0.00001f)
      {
        throw new ArgumentException("Invoke repeat rate has to be larger than 0.00001");
      }
      Engine.invoke(this, methodName, time, repeatRate);
    }

    public void CancelInvoke(string methodName)
    {
      Engine.cancelInvoke(this, methodName);
    }
  }

  public class Transform : Component
  {
    Transform parentTransform;
    internal readonly List<Transform> children = new List<Transform>();
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;

    // Setting the parent keeps the world position and rotation, as SetParent does.
    public Transform parent { get { return parentTransform; } set { SetParent(value); } }

    public void SetParent(Transform p)
    {
      Vector3 worldPosition = position;
      Quaternion worldRotation = rotation;
      attach(p);
      position = worldPosition;
      rotation = worldRotation;
    }

    internal void attach(Transform p)
    {
      parentTransform?.children.Remove(this);
      parentTransform = p;
      p?.children.Add(this);
    }

    public Vector3 position
    {
      get { return parentTransform == null ? localPosition : parentTransform.transformPoint(localPosition); }
      set { localPosition = parentTransform == null ? value : parentTransform.inverseTransformPoint(value); }
    }

    public Quaternion rotation
    {
      get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
      set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
    }

    public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } }

    Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

    Vector3 transformPoint(Vector3 p)
    {
      return position + rotation * Vector3.Scale(lossyScale, p);
    }

    Vector3 inverseTransformPoint(Vector3 p)
    {
      Vector3 s = lossyScale;
      Vector3 local = Quaternion.Inverse(rotation) * (p - position);
      return new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
    }

    public Transform GetChild(int index)
    {
      return children[index];
    }

    public int childCount { get { return children.Count; } }

    // Moves along the object's own rotation.
    public void Translate(Vector3 translation)
    {
      position += rotation * translation;
    }
  }
}
