// Stand-in for the Unity engine's maths types: vectors, quaternions, Mathf, Random, Bounds, Color,
// LayerMask and animation curves.
using System;

namespace UnityEngine {
  public struct Vector2 {
    public float x;
    public float y;

    public Vector2(float x, float y) {
      this.x = x;
      this.y = y;
    }

    public static Vector2 zero { get { return new Vector2(0, 0); } }
    public static Vector2 one { get { return new Vector2(1, 1); } }
    public static Vector2 left { get { return new Vector2(-1, 0); } }
    public static Vector2 right { get { return new Vector2(1, 0); } }

    public float sqrMagnitude { get { return x * x + y * y; } }
    public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
    public Vector2 normalized { get { return magnitude > 1e-5f ? this / magnitude : zero; } }

    public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
    public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
    public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
    public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
    public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

    public override string ToString() { return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ")"; }
  }

  public struct Vector3 {
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z) {
      this.x = x;
      this.y = y;
      this.z = z;
    }

    public Vector3(float x, float y) : this(x, y, 0) {
    }

    public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
    public static Vector3 one { get { return new Vector3(1, 1, 1); } }
    public static Vector3 right { get { return new Vector3(1, 0, 0); } }

    public float sqrMagnitude { get { return x * x + y * y + z * z; } }
    public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }

    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    public static Vector3 operator *(float d, Vector3 a) { return a * d; }
    public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

    public static Vector3 Scale(Vector3 a, Vector3 b) {
      return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    }

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
      var delta = target - current;
      var distance = delta.magnitude;
      return distance <= maxDistanceDelta || distance == 0 ? target : current + delta / distance * maxDistanceDelta;
    }

    public override string ToString() { return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ", " + z.ToString("0.00") + ")"; }
  }

  public struct Quaternion {
    public float x;
    public float y;
    public float z;
    public float w;

    public Quaternion(float x, float y, float z, float w) {
      this.x = x;
      this.y = y;
      this.z = z;
      this.w = w;
    }

    public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

    // Rotates about z, then x, then y, as the engine does.
    public static Quaternion Euler(float x, float y, float z) {
      return axis(0, 1, 0, y) * axis(1, 0, 0, x) * axis(0, 0, 1, z);
    }

    static Quaternion axis(float x, float y, float z, float degrees) {
      var half = degrees * Mathf.Deg2Rad / 2;
      var s = (float)Math.Sin(half);
      return new Quaternion(x * s, y * s, z * s, (float)Math.Cos(half));
    }

    public static Quaternion Inverse(Quaternion q) {
      return new Quaternion(-q.x, -q.y, -q.z, q.w);
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) {
      return new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
        a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public static Vector3 operator *(Quaternion q, Vector3 v) {
      var r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
      return new Vector3(r.x, r.y, r.z);
    }
  }

  public static class Mathf {
    public const float Infinity = float.PositiveInfinity;
    public const float Deg2Rad = (float)Math.PI / 180;

    public static int Abs(int value) { return Math.Abs(value); }
    public static float Abs(float value) { return Math.Abs(value); }
    public static int Max(int a, int b) { return Math.Max(a, b); }
    public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
    public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }

    /// <summary>
    /// Unity also clamps this result to 0..length. This stub does not, so float rounding is not
    /// trimmed back into that range.
    /// </summary>
    public static float Repeat(float t, float length) {
      return t - (float)Math.Floor(t / length) * length;
    }

    public static float PingPong(float t, float length) {
      t = Repeat(t, length * 2);
      return length - Math.Abs(t - length);
    }

    // Gradient noise on a lattice of hashed slopes, in 0..1.
    public static float PerlinNoise(float x, float y) {
      int xi = (int)Math.Floor(x), yi = (int)Math.Floor(y);
      float xf = x - xi, yf = y - yi;
      float u = fade(xf), v = fade(yf);
      float bottom = lerp(gradient(xi, yi, xf, yf), gradient(xi + 1, yi, xf - 1, yf), u);
      float top = lerp(gradient(xi, yi + 1, xf, yf - 1), gradient(xi + 1, yi + 1, xf - 1, yf - 1), u);
      // The result is clamped to 0..1 in this stub, whereas Unity's noise can come out slightly
      // below 0 or above 1.
      return Math.Clamp((lerp(bottom, top, v) + 1) / 2, 0, 1);
    }

    static float fade(float t) { return t * t * t * (t * (t * 6 - 15) + 10); }
    static float lerp(float a, float b, float t) { return a + (b - a) * t; }

    static float gradient(int xi, int yi, float x, float y) {
      int h = (xi * 374761393 + yi * 668265263) ^ (xi * 668265263 >> 13);
      h = (h * (h * h * 15731 + 789221) + 1376312589) & 7;
      float gx = (h & 1) == 0 ? 1 : -1, gy = (h & 2) == 0 ? 1 : -1;
      return h < 4 ? gx * x + gy * y : (h < 6 ? gx * x : gy * y);
    }
  }

  public static class Random {
    static System.Random random = new System.Random();

    public static void InitState(int seed) {
      random = new System.Random(seed);
    }

    /// <summary>
    /// System.Random.NextDouble never returns 1, so this value never reaches 1, unlike Unity, whose
    /// value can be 1.
    /// </summary>
    public static float value { get { return (float)random.NextDouble(); } }

    /// <summary>
    /// For the same reason max is never returned here, whereas Unity's float Range includes both
    /// ends.
    /// </summary>
    public static float Range(float min, float max) {
      return min + (max - min) * value;
    }

    // The upper bound is left out, as in the engine.
    public static int Range(int min, int max) {
      return max <= min ? min : random.Next(min, max);
    }
  }

  public struct Bounds {
    public Vector3 center;
    public Vector3 size;

    public Bounds(Vector3 center, Vector3 size) {
      this.center = center;
      this.size = size;
    }

    public Vector3 extents { get { return size / 2; } }
    public Vector3 min { get { return center - extents; } }
    public Vector3 max { get { return center + extents; } }

    public bool Contains(Vector3 point) {
      var lo = min;
      var hi = max;
      return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
    }
  }

  public struct Color {
    public float r;
    public float g;
    public float b;
    public float a;

    public Color(float r, float g, float b, float a) {
      this.r = r;
      this.g = g;
      this.b = b;
      this.a = a;
    }

    public static Color white { get { return new Color(1, 1, 1, 1); } }
  }

  public struct LayerMask {
    public int value;

    public static implicit operator int(LayerMask mask) { return mask.value; }
    public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
  }

  public struct Keyframe {
    public float time;
    public float value;
    public float inTangent;
    public float outTangent;

    public Keyframe(float time, float value) : this(time, value, 0, 0) {
    }

    public Keyframe(float time, float value, float inTangent, float outTangent) {
      this.time = time;
      this.value = value;
      this.inTangent = inTangent;
      this.outTangent = outTangent;
    }
  }

  // A Hermite spline through the keys, with their tangents.
  public class AnimationCurve {
    /// <summary>
    /// This is a plain public array, so changing an element changes the curve. In Unity the keys
    /// property hands out a copy that must be assigned back.
    /// </summary>
    public Keyframe[] keys;

    public AnimationCurve(params Keyframe[] keys) {
      this.keys = keys;
    }

    public float Evaluate(float time) {
      // With no keys this throws an index error, whereas Unity evaluates an empty curve to 0.
      if (time <= keys[0].time) {
        return keys[0].value;
      }
      for (int i = 1; i < keys.Length; i++) {
        Keyframe a = keys[i - 1], b = keys[i];
        if (time <= b.time) {
          float dt = b.time - a.time, s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
          return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent
            + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
        }
      }
      return keys[keys.Length - 1].value;
    }
  }
}
