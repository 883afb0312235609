// Stand-in for the Unity engine's value types and static services (vectors, colours, time,
// random, input, screen, application, resources).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;
        public static readonly Vector2 zero = new Vector2(0, 0);

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;
        public static readonly Vector3 zero = new Vector3(0, 0, 0);
        public static readonly Vector3 one = new Vector3(1, 1, 1);

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator *(Vector3 a, float f)
        {
            return new Vector3(a.x * f, a.y * f, a.z * f);
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (float)System.Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public static class Mathf
    {
        public static float Abs(float f)
        {
            return System.Math.Abs(f);
        }

        public static float Min(float a, float b)
        {
            return System.Math.Min(a, b);
        }
    }

    public static class Random
    {
        static System.Random m_random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            // A maximum below the minimum throws here, from System.Random, where Unity's Range
            // returns a number instead.
            return m_random.Next(minInclusive, maxExclusive);
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public class WaitForSeconds
    {
        internal float m_fSeconds;

        public WaitForSeconds(float seconds)
        {
            m_fSeconds = seconds;
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public enum TextAnchor
    {
        MiddleLeft,
        MiddleRight
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key)
        {
            return Engine.m_setKey.Contains(key);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed width here, whereas Unity reports the actual screen or window width in pixels.
        /// </summary>
        public static int width = 1080;
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            // A line is only logged here, where on a device Unity's call vibrates it.
            Engine.Log("vibrate");
        }
    }

    public static class Application
    {
        /// <summary>
        /// Set by the host or a test.
        /// </summary>
        public static string persistentDataPath;

        public static void Quit()
        {
            // Nothing stops here: only bQuit is set and the quit logged, where Unity's call ends
            // the player.
            Engine.bQuit = true;
            Engine.Log("quit");
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Prefabs are what the host registered; sprites, materials and sounds are blank, named
        /// after the path's last segment.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            GameObject go;
            if (Engine.m_dicPrefab.TryGetValue(path, out go))
            {
                return typeof(T) == typeof(Transform) ? go.transform as T : go as T;
            }
            if (typeof(T) == typeof(GameObject) || typeof(T) == typeof(Transform))
            {
                return null;
            }
            // A path with no asset still yields a blank object here, where Unity's Resources.Load
            // returns null.
            T res = (T)System.Activator.CreateInstance(typeof(T));
            res.name = path.Substring(path.LastIndexOf('/') + 1);
            return res;
        }
    }

    public class HideInInspector : System.Attribute
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
        Dictionary<string, float> m_dicFloat = new Dictionary<string, float>();
        Dictionary<string, Color> m_dicColor = new Dictionary<string, Color>();

        internal Material Copy()
        {
            Material mt = new Material { name = name };
            mt.m_dicFloat = new Dictionary<string, float>(m_dicFloat);
            mt.m_dicColor = new Dictionary<string, Color>(m_dicColor);
            return mt;
        }

        public void SetFloat(string name, float value)
        {
            m_dicFloat[name] = value;
        }

        public float GetFloat(string name)
        {
            float f;
            m_dicFloat.TryGetValue(name, out f);
            return f;
        }

        public void SetColor(string name, Color value)
        {
            m_dicColor[name] = value;
        }

        public Color GetColor(string name)
        {
            Color cl;
            m_dicColor.TryGetValue(name, out cl);
            return cl;
        }
    }
}
