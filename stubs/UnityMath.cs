// Stand-in for the Unity engine's maths types (UnityEngine): vectors, quaternions with Unity's
// left-handed axes and Euler order (z, then x, then y), and the few helpers the game calls.
using System;
using System.Globalization;

namespace UnityEngine
{
    public enum Space { World, Self }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float p_x, float p_y) { x = p_x; y = p_y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float p_x, float p_y, float p_z) { x = p_x; y = p_y; z = p_z; }

        public static readonly Vector3 zero = new Vector3(0, 0, 0);
        public static readonly Vector3 up = new Vector3(0, 1, 0);
        public static readonly Vector3 forward = new Vector3(0, 0, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }

        public float magnitude { get { return Mathf.Sqrt(Dot(this, this)); } }
        public Vector3 normalized { get { return magnitude > 0 ? this * (1 / magnitude) : zero; } }

        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
        public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

        /// <summary>
        /// Each part is rounded to a whole number here, while Unity's Vector3.ToString shows
        /// decimals, so printed positions in this stub lose their fractions.
        /// </summary>
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0}, {1:0}, {2:0})", x, y, z); }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float p_x, float p_y, float p_z, float p_w) { x = p_x; y = p_y; z = p_z; w = p_w; }

        public static readonly Quaternion identity = new Quaternion(0, 0, 0, 1);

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
            Vector3 _axis = new Vector3(q.x, q.y, q.z);
            Vector3 _t = Vector3.Cross(_axis, v) * 2;
            return v + _t * q.w + Vector3.Cross(_axis, _t);
        }

        public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

        public static Quaternion Euler(Vector3 p_degrees)
        {
            return Axis(0, 1, 0, p_degrees.y) * Axis(1, 0, 0, p_degrees.x) * Axis(0, 0, 1, p_degrees.z);
        }

        private static Quaternion Axis(float p_x, float p_y, float p_z, float p_degrees)
        {
            float _half = p_degrees * Mathf.Deg2Rad / 2, _sin = (float)Math.Sin(_half);
            return new Quaternion(p_x * _sin, p_y * _sin, p_z * _sin, (float)Math.Cos(_half));
        }

        public static Quaternion LookRotation(Vector3 p_forward)
        {
            float _yaw = (float)Math.Atan2(p_forward.x, p_forward.z);
            float _pitch = -(float)Math.Atan2(p_forward.y, Math.Sqrt(p_forward.x * p_forward.x + p_forward.z * p_forward.z));
            return Euler(new Vector3(_pitch, _yaw, 0) * Mathf.Rad2Deg);
        }

        // Degrees in [0, 360), as Unity gives them.
        public Vector3 eulerAngles
        {
            get
            {
                double _x = Math.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1));
                double _y = Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
                double _z = Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
                return new Vector3(Degrees(_x), Degrees(_y), Degrees(_z));
            }
        }

        private static float Degrees(double p_radians) { return (float)((p_radians * Mathf.Rad2Deg + 360) % 360); }
    }

    // The parts that the matrix is made of.
    public struct Matrix4x4
    {
        public Vector3 translation, scale;
        public Quaternion rotation;

        /// <summary>
        /// Unity's TRS multiplies the three parts into sixteen matrix entries; this stub only
        /// stores them, so nothing can read a combined matrix from it.
        /// </summary>
        public static Matrix4x4 TRS(Vector3 p_position, Quaternion p_rotation, Vector3 p_scale)
        {
            return new Matrix4x4 { translation = p_position, rotation = p_rotation, scale = p_scale };
        }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float p_x, float p_y, float p_width, float p_height) { x = p_x; y = p_y; width = p_width; height = p_height; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float p_r, float p_g, float p_b) { r = p_r; g = p_g; b = p_b; a = 1; }
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180), Rad2Deg = (float)(180 / Math.PI);
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
    }

    public static class Random
    {
        private static readonly System.Random s_random = new System.Random();
        // The upper bound is exclusive for ints, inclusive for floats.
        public static int Range(int min, int max) { return s_random.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)s_random.NextDouble() * (max - min); }
    }
}
