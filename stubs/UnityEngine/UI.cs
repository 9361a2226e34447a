// Stand-in for the Unity engine's UI (UnityEngine.UI) and events (UnityEngine.Events): the controls
// that the scripts use, headless; the host clicks, types and picks through their events.
namespace UnityEngine.Events
{
  public delegate void UnityAction();

  public delegate void UnityAction<T0>(T0 arg0);

  public class UnityEvent
  {
    readonly List<UnityAction> listeners = new List<UnityAction>();

    public void AddListener(UnityAction call)
    {
      listeners.Add(call);
    }

    public void Invoke()
    {
      foreach (UnityAction call in listeners.ToList())
      {
        call();
      }
    }
  }

  public class UnityEvent<T0>
  {
    readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

    public void AddListener(UnityAction<T0> call)
    {
      listeners.Add(call);
    }

    public void Invoke(T0 arg0)
    {
      foreach (UnityAction<T0> call in listeners.ToList())
      {
        call(arg0);
      }
    }
  }
}

namespace UnityEngine.UI
{
  using UnityEngine.Events;

  public class Text : Behaviour
  {
    public string text = "";
  }

  public class Image : Behaviour
  {
    public float fillAmount = 1;
    public Sprite sprite;
  }

  public class Selectable : Behaviour
  {
    public bool interactable = true;

    public void Select()
    {
      Engine.selected = this;
    }
  }

  public class Button : Selectable
  {
    public UnityEvent onClick = new UnityEvent();
  }

  public class Dropdown : Selectable
  {
    public class OptionData
    {
      public string text;
    }

    public List<OptionData> options = new List<OptionData>();
    /// <summary>
    /// Here value is a plain field, so setting it neither clamps it to the options nor raises an
    /// event, unlike Unity's Dropdown, whose setter does both.
    /// </summary>
    public int value;
  }

  public class InputField : Selectable
  {
    public class SubmitEvent : UnityEvent<string>
    {
    }

    public string text = "";
    public SubmitEvent onEndEdit = new SubmitEvent();
  }
}
