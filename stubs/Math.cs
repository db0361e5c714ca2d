// Stand-in for the game engine (UnityEngine): vectors, rotations, colours and maths helpers.
using System;

namespace UnityEngine
{
  public struct Vector2
  {
    public float x, y;

    public Vector2(float x, float y)
    {
      this.x = x;
      this.y = y;
    }
  }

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

    public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

    public static float Distance(Vector3 a, Vector3 b)
    {
      return (a - b).magnitude;
    }

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
    {
      t = Mathf.Clamp01(t);
      return a + (b - a) * t;
    }

    public override string ToString()
    {
      return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
    }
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

    /// <summary>Rotation about z, then x, then y, in degrees, as the engine orders them.</summary>
    public static Quaternion Euler(Vector3 e)
    {
      return Axis(0, 1, 0, e.y) * Axis(1, 0, 0, e.x) * Axis(0, 0, 1, e.z);
    }

    static Quaternion Axis(float ax, float ay, float az, float degrees)
    {
      double half = degrees * Math.PI / 360;
      float s = (float)Math.Sin(half);
      return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
    }

    public Vector3 eulerAngles
    {
      get
      {
        double sx = 2 * (w * x - y * z);
        float ex = (float)(Math.Asin(Math.Max(-1, Math.Min(1, sx))) * 180 / Math.PI);
        float ey = (float)(Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y)) * 180 / Math.PI);
        float ez = (float)(Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z)) * 180 / Math.PI);
        return new Vector3(Mathf.Repeat(ex, 360), Mathf.Repeat(ey, 360), Mathf.Repeat(ez, 360));
      }
    }

    public static Quaternion Inverse(Quaternion q)
    {
      return new Quaternion(-q.x, -q.y, -q.z, q.w);
    }

    public static float Angle(Quaternion a, Quaternion b)
    {
      float dot = Math.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w);
      return (float)(Math.Acos(Math.Min(1, dot)) * 2 * 180 / Math.PI);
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
      var r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
      return new Vector3(r.x, r.y, r.z);
    }
  }

  public struct Color
  {
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1)
    {
      this.r = r;
      this.g = g;
      this.b = b;
      this.a = a;
    }

    public static Color white { get { return new Color(1, 1, 1); } }
    public static Color black { get { return new Color(0, 0, 0); } }

    public static Color Lerp(Color from, Color to, float t)
    {
      t = Mathf.Clamp01(t);
      return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
    }
  }

  public static class Mathf
  {
    public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
    public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
    public static float Clamp01(float value) { return Clamp(value, 0, 1); }
    public static int FloorToInt(float f) { return (int)Math.Floor(f); }
    public static int RoundToInt(float f) { return (int)Math.Round(f); }
    public static int Min(int a, int b) { return Math.Min(a, b); }
    public static float Sin(float f) { return (float)Math.Sin(f); }
    public static float Abs(float f) { return Math.Abs(f); }
    public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    /// <summary>
    /// Unity clamps this result to between 0 and length; here it is returned unclamped.
    /// </summary>
    public static float Repeat(float t, float length) { return t - (float)Math.Floor(t / length) * length; }

    public static float LerpAngle(float a, float b, float t)
    {
      float delta = Repeat(b - a, 360);
      return Lerp(a, a + (delta > 180 ? delta - 360 : delta), t);
    }
  }

  public static class Random
  {
    static System.Random random = new System.Random();

    /// <summary>The top is excluded.</summary>
    public static int Range(int min, int max)
    {
      return max <= min ? min : random.Next(min, max);
    }
  }
}
