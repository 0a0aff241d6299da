// A plain stand-in for the Unity engine: the vector, colour and number arithmetic that the game's
// scripts use.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Vector3 defines == with a small tolerance; this stub defines none.
    /// </summary>
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 back => new Vector3(0, 0, -1);

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        /// <summary>t is clamped to [0, 1].</summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    /// <summary>Arithmetic is not clamped, as in Unity.</summary>
    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color operator +(Color c, Color d) => new Color(c.r + d.r, c.g + d.g, c.b + d.b, c.a + d.a);
        public static Color operator -(Color c, Color d) => new Color(c.r - d.r, c.g - d.g, c.b - d.b, c.a - d.a);
        public static Color operator *(Color c, float f) => new Color(c.r * f, c.g * f, c.b * f, c.a * f);
    }

    /// <summary>Only held: nothing here turns or draws by it.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity => new Quaternion();
        /// <summary>
        /// Unity reads eulerAngles back wrapped into 0 to 360 (-90 gives 270); this stub keeps them
        /// as given.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static int Max(int a, int b) => Math.Max(a, b);
    }
}
