// A stand-in for Unity's engine types: the members the game's scripts call. The sound device is
// replaced by the log, which tells what each audio source plays.
using System;
using System.Globalization;

namespace UnityEngine
{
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

        public static Color red => new Color(1, 0, 0);
        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        public static Color clear => new Color(0, 0, 0, 0);

        public static Color operator *(Color color, float scale)
        {
            return new Color(color.r * scale, color.g * scale, color.b * scale, color.a * scale);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public static Vector3 one => new Vector3 { x = 1, y = 1, z = 1 };
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max)
        {
            if (value < min) return min;
            return value > max ? max : value;
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        /// <summary>Excludes max.</summary>
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        static string last;

        /// <summary>
        /// Writes to standard error; a line equal to the one just written is not written again.
        /// </summary>
        public static void Log(object message)
        {
            var line = message?.ToString();
            if (line == last) return;
            last = line;
            Console.Error.WriteLine(line);
        }

        public static void LogWarning(object message)
        {
            // Goes through Log, so a warning is written like any other message and is dropped when
            // it repeats the last line; Unity logs every call as a warning.
            Log(message);
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            // Only sets the flag that ends Player.Run and RunUntilRest, whereas Unity closes the
            // player.
            Player.quit = true;
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            // A path with no registered prefab throws KeyNotFoundException here, whereas Unity's
            // Resources.Load returns null.
            var prefab = Player.prefabs[path];
            return prefab as T ?? prefab.GetComponent<T>();
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;

        public void Play()
        {
            Played(clip, loop);
        }

        public void PlayOneShot(AudioClip clip)
        {
            Played(clip, false);
        }

        void Played(AudioClip clip, bool loop)
        {
            Debug.Log(string.Format(CultureInfo.InvariantCulture, "{0} plays {1} ({2}, volume {3})", gameObject.name, clip?.name, loop ? "loop" : "once", volume));
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly System.Type type;

        public RequireComponent(System.Type type)
        {
            this.type = type;
        }
    }
}
