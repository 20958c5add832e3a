// Stand-in for the Unity engine, not the engine itself: values and static services that the
// game's scripts call (vectors, rotation, color, math, random, time, mouse, log, quit, scenes).
using System;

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

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public Vector3 normalized => magnitude > 1e-5f ? this * (1f / magnitude) : new Vector3();

        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    // Plain: keeps the Euler angles it was made from.
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity => new Quaternion();

        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1f, 1f, 1f, 1f);
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) => (int)Math.Round(f);

        public static float Min(float a, float b) => Math.Min(a, b);
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);

        // The max is excluded.
        public static int Range(int min, int max) => generator.Next(min, max);

        public static float value => (float)generator.NextDouble();
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float time { get; internal set; }
    }

    // A click is down for the one frame that Engine.Step is given it.
    public static class Input
    {
        internal static bool down;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButtonDown(int button) => button == 0 && down;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>Stand-in only: whether Quit was asked.</summary>
        public static bool QuitAsked { get; internal set; }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            QuitAsked = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // No other scene exists to load: the name asked is printed and recorded.
    public static class SceneManager
    {
        /// <summary>Stand-in only: the scene last asked for, or null.</summary>
        public static string LoadAsked { get; internal set; }

        public static void LoadScene(string sceneName)
        {
            Console.WriteLine("SceneManager.LoadScene " + sceneName);
            LoadAsked = sceneName;
        }
    }
}
