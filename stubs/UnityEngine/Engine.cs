// Stand-in for the rest of the Unity engine that the game's scripts call: rendering, camera, input,
// time, log, storage, platform and sound. Nothing is drawn or played: the console stands in for the
// log, the browser, the leaderboard screen and the speaker (Host.Tell), and art is a blank
// placeholder with a name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }

        public Bounds bounds => new Bounds { size = new Vector3(1, 1, 0) };
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1, 1, 1, 1);
    }

    public class ParticleSystem : Component
    {
        public Color startColor { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            Host.Tell("sound", clip.name);
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        float Unit => 2 * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            Vector3 at = transform.position;
            return new Vector3(at.x + (point.x - Screen.width / 2f) * Unit, at.y + (point.y - Screen.height / 2f) * Unit, at.z + point.z);
        }

        // Host side: the start turns a cell into the screen point a finger touches.
        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            Vector3 at = transform.position;
            return new Vector3((point.x - at.x) / Unit + Screen.width / 2f, (point.y - at.y) / Unit + Screen.height / 2f, point.z - at.z);
        }
    }

    /// <summary>
    /// A fixed portrait screen.
    /// </summary>
    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode key)
        {
            return Host.keysDown.Contains(key);
        }
    }

    public static class Time
    {
        public static float deltaTime => (float)Host.Step;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Host.Tell("log", message?.ToString());
        }
    }

    /// <summary>
    /// Kept in a small file in the working folder, so values last from one start to the next.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FILE = "PlayerPrefs.txt";
        static Dictionary<string, int> m_Values;

        static Dictionary<string, int> Values => m_Values ?? (m_Values = File.Exists(FILE)
            ? File.ReadAllLines(FILE).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
            : new Dictionary<string, int>());

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            File.WriteAllLines(FILE, m_Values.Select(pair => pair.Key + "=" + pair.Value));
        }

        // Host side: tests begin from a fresh install.
        public static void DeleteAll()
        {
            File.Delete(FILE);
            m_Values = null;
        }

        internal static void Reload()
        {
            m_Values = null;
        }
    }

    public static class Application
    {
        public static string identifier => "com.example.matchthree";

        public static void OpenURL(string url)
        {
            Host.Tell("url", url);
        }
    }

    public static class Social
    {
        public static void ShowLeaderboardUI()
        {
            Host.Tell("leaderboard", "shown");
        }
    }
}
