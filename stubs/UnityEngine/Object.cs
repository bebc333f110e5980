// Stands in for the Unity engine: the base of everything the engine holds by name.
namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    /// <summary>
    /// A blank placeholder for art; its name is the path it was loaded from.
    /// </summary>
    public class Sprite : Object
    {
    }

    /// <summary>
    /// The text of a file under Resources.
    /// </summary>
    public class TextAsset : Object
    {
        public string text;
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
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            System.Console.Error.WriteLine(message);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Seconds of the last frame, set by the host's frame loop.
        /// </summary>
        public static float deltaTime { get; internal set; }
    }
}
