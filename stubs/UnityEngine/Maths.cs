// Stand-in for the game engine's maths (no engine runs here). System.Numerics does the arithmetic with
// the engine's conventions: a * b applies b, then a; two vectors are equal when closer than 1e-5.
using System;
using System.Globalization;
using Num = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 back => new Vector3(0, 0, -1);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).numeric.Length() < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public override bool Equals(object other) => other is Vector3 v && this == v;
        /// <summary>
        /// Every vector hashes to 0 in this stub, unlike Unity, which hashes the components.
        /// Vectors that == treats as equal within 1e-5 therefore always share a hash.
        /// </summary>
        public override int GetHashCode() => 0;
        public override string ToString() => "(" + Text(x) + ", " + Text(y) + ", " + Text(z) + ")";

        internal static string Text(float value) => (MathF.Round(value, 3) + 0f).ToString(CultureInfo.InvariantCulture);
        internal Num.Vector3 numeric => new Num.Vector3(x, y, z);
        internal static Vector3 From(Num.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public override string ToString() => "(" + Vector3.Text(x) + ", " + Vector3.Text(y) + ")";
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

        /// <summary>Turns by angle degrees about axis.</summary>
        public static Quaternion AngleAxis(float angle, Vector3 axis) =>
            From(Num.Quaternion.CreateFromAxisAngle(Num.Vector3.Normalize(axis.numeric), angle * MathF.PI / 180));

        public static Quaternion Inverse(Quaternion rotation) => From(Num.Quaternion.Inverse(rotation.numeric));

        /// <summary>Faces forward with up kept up; forward along up or down keeps world right as right.</summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            Num.Vector3 f = Num.Vector3.Normalize(forward.numeric), r = Num.Vector3.Cross(Num.Vector3.UnitY, f);
            r = r.Length() < 1e-5f ? Num.Vector3.UnitX : Num.Vector3.Normalize(r);
            Num.Vector3 u = Num.Vector3.Cross(f, r);
            return From(Num.Quaternion.CreateFromRotationMatrix(new Num.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1)));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => From(a.numeric * b.numeric);
        public static Vector3 operator *(Quaternion rotation, Vector3 point) => Vector3.From(Num.Vector3.Transform(point.numeric, rotation.numeric));

        internal static Quaternion Normalize(Quaternion q) => From(Num.Quaternion.Normalize(q.numeric));
        Num.Quaternion numeric => new Num.Quaternion(x, y, z, w);
        static Quaternion From(Num.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);
    }

    public static class Mathf
    {
        public static float Floor(float f) => MathF.Floor(f);
    }

    public static class Random
    {
        /// <summary>
        /// NextDouble always stays below 1, so this stub never returns 1, unlike Unity, whose value
        /// may be 1.
        /// </summary>
        static readonly System.Random source = new System.Random();

        /// <summary>From 0 to 1, both included.</summary>
        public static float value => (float)source.NextDouble();
    }

    public static class Time
    {
        /// <summary>Every frame of the player lasts 0.02 s.</summary>
        public static float deltaTime => 0.02f;
    }
}
