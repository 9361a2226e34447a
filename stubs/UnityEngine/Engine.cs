// Stand-in for the Unity engine's player loop, run headless by the host: Engine.Step runs one frame
// (time, Start and Update, due invokes, physics, due destroys) and Engine.Unload empties the scene
// before the next is built. Time, Debug and Random stand in for the engine's classes of those names.
using System.Reflection;

namespace UnityEngine
{
  /// <summary>
  /// Runs the game loop headless. Step advances Time by one frame, calls Start once and then Update
  /// on each enabled script whose object is in the scene and active, and fires the invokes that are
  /// due. It then moves rigidbodies, delivers OnCollisionEnter to overlapping sphere colliders, and
  /// last removes the objects whose destroy time has come. Unload empties every list before Scenes
  /// builds the next scene.
  /// </summary>
  public static class Engine
  {
    class Invocation
    {
      public MonoBehaviour target;
      public string method;
      public float due, repeat;
    }

    internal static int nextId;
    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
    static readonly List<Invocation> invokes = new List<Invocation>();
    static readonly List<KeyValuePair<GameObject, float>> destroys = new List<KeyValuePair<GameObject, float>>();
    static HashSet<(int, int)> contacts = new HashSet<(int, int)>();
    static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

    // The control that was selected last (Selectable.Select).
    public static UI.Selectable selected { get; internal set; }

    public static void Step(float seconds)
    {
      Time.deltaTime = seconds * Time.timeScale;
      Time.time += Time.deltaTime;
      List<MonoBehaviour> running = behaviours.Where(runs).ToList();
      foreach (MonoBehaviour b in running.Where(b => !b.started))
      {
        b.started = true;
        call(b, "Start");
      }
      foreach (MonoBehaviour b in running.Where(runs))
      {
        call(b, "Update");
      }
      // While the game is frozen (timeScale 0) no invoke comes due.
      foreach (Invocation i in invokes.ToList())
      {
        if (Time.timeScale > 0 && i.due <= Time.time && invokes.Contains(i))
        {
          if (i.repeat < 0)
          {
            invokes.Remove(i);
          }
          else
          {
            i.due += i.repeat;
          }
          call(i.target, i.method);
        }
      }
      physics();
      foreach (KeyValuePair<GameObject, float> d in destroys.ToList())
      {
        if (d.Value <= Time.time)
        {
          destroys.Remove(d);
          remove(d.Key);
        }
      }
    }

    public static void Unload()
    {
      foreach (GameObject o in objects)
      {
        o.inScene = false;
      }
      objects.Clear();
      behaviours.Clear();
      invokes.Clear();
      destroys.Clear();
      contacts.Clear();
      selected = null;
      // In the engine, Resources outlast a scene change, but this stub empties its asset table and
      // drops the pool with every scene. That is why Scenes.Level registers the level's assets
      // again.
      Resources.assets.Clear();
      PoolingSystem.instance = null;
    }

    internal static IEnumerable<GameObject> active()
    {
      return objects.Where(o => o.activeInHierarchy);
    }

    static bool runs(MonoBehaviour b)
    {
      return b.enabled && b.gameObject.inScene && b.gameObject.activeInHierarchy;
    }

    // Calls a script's own method by name, public or private; what it throws is written to
    // standard error and the frame goes on.
    static void call(MonoBehaviour target, string name, params object[] args)
    {
      Type type = target.GetType();
      if (!methods.TryGetValue((type, name), out MethodInfo method))
      {
        for (Type t = type; method == null && t != null; t = t.BaseType)
        {
          method = t.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
        }
        methods[(type, name)] = method;
      }
      try
      {
        method?.Invoke(target, method.GetParameters().Length == 0 ? null : args);
      }
      catch (TargetInvocationException e)
      {
        Console.Error.WriteLine(e.InnerException);
      }
    }

    internal static void invoke(MonoBehaviour target, string method, float time, float repeat)
    {
      invokes.Add(new Invocation { target = target, method = method, due = Time.time + time, repeat = repeat });
    }

    internal static void cancelInvoke(MonoBehaviour target, string method)
    {
      invokes.RemoveAll(i => i.target == target && i.method == method);
    }

    internal static void destroy(GameObject obj, float t)
    {
      destroys.Add(new KeyValuePair<GameObject, float>(obj, t > 0 ? Time.time + t : float.NegativeInfinity));
    }

    static void remove(GameObject obj)
    {
      obj.transform.attach(null);
      List<GameObject> gone = new List<GameObject> { obj };
      for (int i = 0; i < gone.Count; i++)
      {
        gone[i].inScene = false;
        gone.AddRange(gone[i].transform.children.Select(c => c.gameObject));
      }
      objects.RemoveAll(o => !o.inScene);
      behaviours.RemoveAll(b => !b.gameObject.inScene);
      invokes.RemoveAll(i => !i.target.gameObject.inScene);
    }

    // Rigidbodies move by their velocity; two sphere colliders, at least one with a rigidbody, that
    // come to overlap each get OnCollisionEnter once, until they part.
    static void physics()
    {
      foreach (GameObject o in active().ToList())
      {
        Rigidbody body = o.GetComponent<Rigidbody>();
        if (body != null)
        {
          if (body.constraints == RigidbodyConstraints.FreezePositionZ)
          {
            body.velocity.z = 0;
          }
          o.transform.position += body.velocity * Time.deltaTime;
        }
      }
      var shapes = active().Select(o => (o, collider: o.GetComponent<SphereCollider>(), body: o.GetComponent<Rigidbody>() != null))
        .Where(s => s.collider != null).Select(s => (s.o, s.body, s.collider.radius, position: s.o.transform.position)).ToList();
      HashSet<(int, int)> touching = new HashSet<(int, int)>();
      List<(GameObject, GameObject)> entered = new List<(GameObject, GameObject)>();
      for (int i = 0; i < shapes.Count; i++)
      {
        if (!shapes[i].body)
        {
          continue;
        }
        for (int j = 0; j < shapes.Count; j++)
        {
          if (j == i || (shapes[j].body && j < i) || Vector3.Distance(shapes[i].position, shapes[j].position) >= shapes[i].radius + shapes[j].radius)
          {
            continue;
          }
          (int, int) key = (Math.Min(shapes[i].o.id, shapes[j].o.id), Math.Max(shapes[i].o.id, shapes[j].o.id));
          touching.Add(key);
          if (!contacts.Contains(key))
          {
            entered.Add((shapes[i].o, shapes[j].o));
          }
        }
      }
      contacts = touching;
      foreach ((GameObject a, GameObject b) in entered)
      {
        collide(a, b);
        collide(b, a);
      }
    }

    static void collide(GameObject obj, GameObject other)
    {
      foreach (MonoBehaviour b in obj.components.OfType<MonoBehaviour>().ToList())
      {
        call(b, "OnCollisionEnter", new Collision(other));
      }
    }
  }

  public static class Time
  {
    public static float deltaTime { get; internal set; }
    public static float time { get; internal set; }
    public static float timeScale { get; set; } = 1;
  }

  public static class Debug
  {
    /// <summary>
    /// Writes to standard output, the stream the host prints the screen to, where the engine writes
    /// to its log instead.
    /// </summary>
    public static void Log(object message)
    {
      Console.WriteLine(message);
    }
  }

  public static class Random
  {
    static System.Random generator = new System.Random();

    public static void InitState(int seed)
    {
      generator = new System.Random(seed);
    }

    // Between 0 and 1, both included.
    public static float value { get { return (float)(generator.Next() / (double)(int.MaxValue - 1)); } }

    // Both ends included.
    public static float Range(float min, float max)
    {
      return min + (max - min) * value;
    }

    // The maximum is excluded.
    public static int Range(int min, int max)
    {
      return max > min ? generator.Next(min, max) : min;
    }
  }
}
