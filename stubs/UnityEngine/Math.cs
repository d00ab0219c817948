// Stand-in for the Unity engine's math types (vectors, quaternions, colours, rectangles, Mathf, Random).
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public override string ToString() { return "(" + x + ", " + y + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static bool operator ==(Vector3 lhs, Vector3 rhs) { return (lhs - rhs).magnitude < 1e-5f; }
        public static bool operator !=(Vector3 lhs, Vector3 rhs) { return !(lhs == rhs); }
        public override bool Equals(object other) { return other is Vector3 v && v == this; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                                  a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                                  a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                                  a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

        /// <summary>Unity's order: z, then x, then y.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            Func<float, float> h = d => d * (float)Math.PI / 360f;
            var qx = new Quaternion((float)Math.Sin(h(x)), 0, 0, (float)Math.Cos(h(x)));
            var qy = new Quaternion(0, (float)Math.Sin(h(y)), 0, (float)Math.Cos(h(y)));
            var qz = new Quaternion(0, 0, (float)Math.Sin(h(z)), (float)Math.Cos(h(z)));
            return qy * qx * qz;
        }

        public Vector3 eulerAngles
        {
            get
            {
                double sx = Math.Max(-1, Math.Min(1, 2 * (w * x - y * z)));
                double ex = Math.Asin(sx);
                double ey = Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
                double ez = Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
                Func<double, float> deg = r => (float)((r * 180 / Math.PI + 360) % 360);
                return new Vector3(deg(ex), deg(ey), deg(ez));
            }
            set { this = Euler(value.x, value.y, value.z); }
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float left, float top, float width, float height) { x = left; y = top; this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Clamp01(float value) { return value < 0 ? 0 : value > 1 ? 1 : value; }
        public static float Max(float a, float b) { return Math.Max(a, b); }
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
    }

    public static class Random
    {
        private static System.Random source = new System.Random();

        /// <summary>The host starts each fresh player from the same seed, so runs repeat.</summary>
        internal static void Reset() { source = new System.Random(1); }
        /// <summary>
        /// Unity's float Random.Range and Random.value can return their upper bound. These stubs
        /// use NextDouble, which stays below 1, so value never reaches 1 and Range never returns
        /// max itself.
        /// </summary>
        public static float value { get { return (float)source.NextDouble(); } }
        public static float Range(float min, float max) { return min + (float)source.NextDouble() * (max - min); }
        public static int Range(int min, int max) { return max <= min ? min : source.Next(min, max); }
    }
}
