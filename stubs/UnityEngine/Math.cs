// Stand-in for the Unity engine's math types (Vector3, Quaternion, Mathf): the operations that the
// game's scripts and the example host use, computed as the engine does.
namespace UnityEngine
{
  /// <summary>
  /// Vector and rotation math for the scripts: Vector3 with its arithmetic, distance and cross
  /// product, and Quaternion with Euler angles, LookRotation, Slerp and rotation of vectors. The
  /// formulas follow the engine's, including its 1e-5 tolerance when normalizing and comparing
  /// vectors.
  /// </summary>
  public struct Vector3
  {
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
      this.x = x;
      this.y = y;
      this.z = z;
    }

    public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
    public static Vector3 one { get { return new Vector3(1, 1, 1); } }
    public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
    public static Vector3 right { get { return new Vector3(1, 0, 0); } }

    public float sqrMagnitude { get { return x * x + y * y + z * z; } }
    public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
    public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

    public void Normalize()
    {
      this = normalized;
    }

    public static float Distance(Vector3 a, Vector3 b)
    {
      return (a - b).magnitude;
    }

    public static Vector3 Scale(Vector3 a, Vector3 b)
    {
      return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    }

    public static Vector3 Cross(Vector3 a, Vector3 b)
    {
      return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    public static Vector3 operator *(float d, Vector3 a) { return a * d; }
    public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
    // As in the engine, vectors closer than 1e-5 count as equal.
    public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
    public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
    /// <summary>
    /// The engine's Equals compares the components exactly, while this one uses the approximate ==,
    /// so two vectors closer than 1e-5 are Equal here.
    /// </summary>
    public override bool Equals(object other) { return other is Vector3 v && this == v; }
    public override int GetHashCode() { return HashCode.Combine(x, y, z); }
  }

  public struct Quaternion
  {
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w)
    {
      this.x = x;
      this.y = y;
      this.z = z;
      this.w = w;
    }

    public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

    // Rotates about z, then x, then y, in degrees, as the engine does.
    public static Quaternion Euler(float x, float y, float z)
    {
      return angleAxis(y, new Vector3(0, 1, 0)) * angleAxis(x, Vector3.right) * angleAxis(z, Vector3.forward);
    }

    static Quaternion angleAxis(float degrees, Vector3 axis)
    {
      double half = degrees * Mathf.Deg2Rad / 2;
      Vector3 a = axis * (float)Math.Sin(half);
      return new Quaternion(a.x, a.y, a.z, (float)Math.Cos(half));
    }

    public Vector3 eulerAngles
    {
      get
      {
        double ex = Math.Asin(Math.Clamp(-2 * (y * z - w * x), -1, 1));
        double ey = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
        double ez = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
        return new Vector3(degrees(ex), degrees(ey), degrees(ez));
      }
    }

    static float degrees(double radians)
    {
      double d = radians / Mathf.Deg2Rad % 360;
      return (float)(d < 0 ? d + 360 : d);
    }

    // The rotation whose z axis looks along forward, with y as near to world up as it can be.
    public static Quaternion LookRotation(Vector3 forward)
    {
      Vector3 f = forward.normalized;
      if (f == Vector3.zero)
      {
        return identity;
      }
      Vector3 r = Vector3.Cross(new Vector3(0, 1, 0), f).normalized;
      if (r == Vector3.zero)
      {
        r = Vector3.right;
      }
      Vector3 u = Vector3.Cross(f, r);
      float trace = r.x + u.y + f.z;
      if (trace > 0)
      {
        float s = (float)Math.Sqrt(trace + 1) * 2;
        return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
      }
      if (r.x > u.y && r.x > f.z)
      {
        float s = (float)Math.Sqrt(1 + r.x - u.y - f.z) * 2;
        return new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
      }
      if (u.y > f.z)
      {
        float s = (float)Math.Sqrt(1 + u.y - r.x - f.z) * 2;
        return new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
      }
      float t = (float)Math.Sqrt(1 + f.z - r.x - u.y) * 2;
      return new Quaternion((f.x + r.z) / t, (f.y + u.z) / t, t / 4, (r.y - u.x) / t);
    }

    public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
    {
      t = Math.Clamp(t, 0, 1);
      float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
      if (dot < 0)
      {
        b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
        dot = -dot;
      }
      float wa = 1 - t, wb = t;
      if (dot < 0.9995f)
      {
        double theta = Math.Acos(dot);
        wa = (float)(Math.Sin((1 - t) * theta) / Math.Sin(theta));
        wb = (float)(Math.Sin(t * theta) / Math.Sin(theta));
      }
      Quaternion q = new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
      float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
      return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
    }

    public static Quaternion Inverse(Quaternion q)
    {
      return new Quaternion(-q.x, -q.y, -q.z, q.w);
    }

    public static Quaternion operator *(Quaternion a, Quaternion b)
    {
      return new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
      Vector3 u = new Vector3(q.x, q.y, q.z);
      Vector3 t = 2 * Vector3.Cross(u, v);
      return v + q.w * t + Vector3.Cross(u, t);
    }
  }

  public static class Mathf
  {
    public const float Deg2Rad = (float)(Math.PI / 180);

    public static int Max(int a, int b)
    {
      return Math.Max(a, b);
    }
  }
}
