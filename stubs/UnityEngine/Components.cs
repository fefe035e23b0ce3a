// Stand-in for the Unity engine's built-in components and services that the game touches:
// Camera, AudioSource, Grid, SpriteRenderer, TextMesh, Time, Debug, Application, Resources and
// the attributes. No device is driven: sound playing is logged, a URL is logged, not opened.
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class Camera : Component
    {
        public float orthographicSize = 5;

        /// <summary>The first active camera of the loaded scenes.</summary>
        public static Camera main => (Camera)FindObjectOfType(typeof(Camera));

        /// <summary>Orthographic projection onto a 1080x1920 screen.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float halfHeight = orthographicSize, halfWidth = orthographicSize * 1080f / 1920f;
            return new Vector3((p.x - c.x) / halfWidth * 540 + 540, (p.y - c.y) / halfHeight * 960 + 960, p.z - c.z);
        }
    }

    public class AudioSource : Component
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            Debug.Log("AudioSource.Play: " + name);
        }
    }

    public class Grid : Component
    {
        public Vector3 cellSize = Vector3.one;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;

        public static float fixedDeltaTime => 0.02f;

        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Write("", message);

        public static void LogError(object message) => Engine.Write("[Error] ", message, true);

        public static void LogException(Exception exception) => Engine.Write("[Exception] ", exception, true);
    }

    public static class Application
    {
        private static JsonElement? s_Settings;

        public static bool isPlaying { get; set; } = true;

        public static string productName => Setting("productName");

        public static string version => Setting("version");

        /// <summary>No browser here: the URL is only logged, nothing is fetched.</summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

        private static string Setting(string key)
        {
            s_Settings ??= JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ProjectSettings.json"))).RootElement;
            return s_Settings.Value.GetProperty(key).GetString();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.Scripting
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute { }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Component { }
}
