// Stand-in for the Unity engine: Time, Application, SystemInfo, Screen, Debug, JsonUtility, attributes,
// assets, and audio, animation and particles (which keep their state and make no output).
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        static float m_Time, m_Delta;
        internal static int frameCount;
        internal static bool inFixedStep;
        static float m_TimeScale = 1f;

        public static float time { get { return m_Time; } }
        /// Inside FixedUpdate, the fixed step.
        public static float deltaTime { get { return inFixedStep ? 0.02f * m_TimeScale : m_Delta; } }
        public static float realtimeSinceStartup { get { return Engine.RealTime; } }
        public static float timeScale { get { return m_TimeScale; } set { m_TimeScale = value; } }

        internal static void BeginFrame(float realDelta)
        {
            frameCount++;
            m_Delta = realDelta * m_TimeScale;
            m_Time += m_Delta;
        }

        internal static void Clear() { m_Time = 0; m_Delta = 0; frameCount = 0; m_TimeScale = 1f; }
    }

    /// version, identifier and productName are set by the host (read-only in the engine proper).
    /// persistentDataPath: set by the host, else the env var UNITY_PERSISTENT_DATA_PATH, else
    /// $HOME/.config/unity3d/Game/<productName>.
    public static class Application
    {
        static string m_PersistentDataPath;

        public static string version { get; set; } = "1.0";
        public static string identifier { get; set; } = "com.Game.Client";
        public static string productName { get; set; } = "Game";
        public static bool runInBackground { get; set; }

        public static string persistentDataPath
        {
            get
            {
                if (!string.IsNullOrEmpty(m_PersistentDataPath)) return m_PersistentDataPath;
                string env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (!string.IsNullOrEmpty(env)) return env;
                string home = Environment.GetEnvironmentVariable("HOME") ?? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                return Path.Combine(Path.Combine(Path.Combine(Path.Combine(home, ".config"), "unity3d"), "Game"), productName);
            }
            set { m_PersistentDataPath = value; }
        }

        /// Ends the player loop after the current frame (OnApplicationQuit, then every object destroyed).
        public static void Quit() { Engine.RequestQuit(); }
    }

    public static class SystemInfo
    {
        static string m_Id;

        /// A hash of this machine's id (/etc/machine-id, else the host name).
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (m_Id != null) return m_Id;
                string seed = Environment.MachineName;
                try { if (File.Exists("/etc/machine-id")) seed = File.ReadAllText("/etc/machine-id").Trim(); } catch (IOException) { }
                var sb = new StringBuilder();
                using (var sha = SHA1.Create())
                    foreach (byte b in sha.ComputeHash(Encoding.UTF8.GetBytes(seed))) sb.Append(b.ToString("x2"));
                return m_Id = sb.ToString();
            }
        }
    }

    /// The stand-in's screen: a 1920x1080 window that shows nothing.
    public static class Screen
    {
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public static class Debug
    {
        /// <summary>
        /// The message goes only to standard output, with no stack trace or log type, unlike
        /// Unity's Debug.Log, which writes to the player log and console with a stack trace.
        /// </summary>
        public static void Log(object message)
        {
            Console.WriteLine(message != null ? message.ToString() : "Null");
            Console.Out.Flush();
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Parsing is handed to LitJson's JsonMapper, not Unity's serializer, so which members get
        /// filled follows LitJson's rules rather than Unity's rule of public or SerializeField
        /// fields only.
        /// </summary>
        public static T FromJson<T>(string json) { return LitJson.JsonMapper.ToObject<T>(json); }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    // ---- attributes ----

    public sealed class SerializeField : Attribute { }

    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { }

    public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type0;
        /// <summary>
        /// Only one required type can be named, unlike Unity's RequireComponent, which also has
        /// constructors taking two or three.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    // ---- assets: blank placeholders named after what holds them ----

    public sealed class Sprite : Object { }
    public class Texture : Object { }
    public sealed class Texture2D : Texture { }
    public sealed class AudioClip : Object { }
    public sealed class AssetBundle : Object { }

    // ---- audio, animation, particles: state only ----

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] bool m_Loop, m_Mute;
        bool playing;
        AudioClip lastOneShot;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }
        public void Play() { playing = m_Clip != null; }
        public void Stop() { playing = false; }
        public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
    }

    public sealed class Animator : Behaviour
    {
        [SerializeField] float m_Speed = 1f;
        string state;
        bool playingBack;

        public float speed { get { return m_Speed; } set { m_Speed = value; } }
        public void Play(string stateName) { state = stateName; }
        public void CrossFade(string stateName, float normalizedTransitionDuration) { state = stateName; }
        public void StopPlayback() { playingBack = false; }
    }

    public sealed class ParticleSystem : Component
    {
        bool playing;
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }
}
