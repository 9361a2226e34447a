// Stand-in for the Unity engine's plain components and assets: Rigidbody (with its z constraint),
// SphereCollider, Collision, TextMesh, AudioSource, AudioClip, Sprite, ScriptableObject; and one
// plain type each in UnityEngine.SceneManagement and UnityEngine.Audio, which the scripts name in
// their usings.
namespace UnityEngine
{
  public class Rigidbody : Component
  {
    public Vector3 velocity;
    public RigidbodyConstraints constraints;
  }

  public enum RigidbodyConstraints
  {
    FreezePositionZ = 8
  }

  public class SphereCollider : Component
  {
    public float radius = 0.5f;
  }

  public class Collision
  {
    public Collision(GameObject other)
    {
      gameObject = other;
    }

    public GameObject gameObject { get; }
  }

  public class TextMesh : Component
  {
    public string text = "";
  }

  public class AudioSource : Behaviour
  {
    public AudioClip clip;

    public bool isPlaying { get; private set; }

    public void Play()
    {
      isPlaying = true;
    }

    public void Stop()
    {
      isPlaying = false;
    }
  }

  public class AudioClip : Object
  {
  }

  public class Sprite : Object
  {
  }

  public class ScriptableObject : Object
  {
  }
}

namespace UnityEngine.SceneManagement
{
  public static class SceneManager
  {
  }
}

namespace UnityEngine.Audio
{
  public class AudioMixer : Object
  {
  }
}
