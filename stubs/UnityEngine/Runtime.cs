// Stand-in for the Unity engine (UnityEngine): cameras, renderers, the clock, input, logging and assets.
// Nothing is drawn: renderers only keep the values that the game sets.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Components only store what the game sets; time and paths come from EngineHost, and Resources
    /// caches each asset by type and path.
    /// </summary>
    public class Renderer : Component
    {
        public int sortingOrder;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Ignores the trigger, unlike Unity's Animator.
        /// </summary>
        public void SetTrigger(string triggerName)
        {
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 offsetX = transform.right * ((pos.x - Screen.width * .5f) / Screen.height);
            Vector3 offsetY = transform.up * ((pos.y - Screen.height * .5f) / Screen.height);
            // The camera's field of view is not read: one screen height spans one unit at unit
            // distance.
            return new Ray(transform.position, transform.forward + offsetX + offsetY);
        }
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }
    }

    public static class Time
    {
        public static float time => (float)EngineHost.Clock;
        public static float realtimeSinceStartup => (float)EngineHost.Clock;
        public static float deltaTime => EngineHost.FrameTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);

        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
    }

    public static class Application
    {
        public static string persistentDataPath => EngineHost.PersistentDataPath;
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => Serializer.Write(obj, obj.GetType()).ToJsonString();

        public static T FromJson<T>(string json) => (T)Serializer.Read(System.Text.Json.Nodes.JsonNode.Parse(json), typeof(T));
    }

    /// <summary>
    /// Data assets are read from Resources/&lt;path&gt;.json beside the program; other engine objects resolve to
    /// the prefab that the host registered under that name, else to a blank placeholder.
    /// </summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            if (EngineHost.Assets.TryGetValue(key, out Object cached))
            {
                return cached;
            }

            Object asset;
            if (typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(TextAsset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
                if (!File.Exists(file))
                {
                    return null;
                }

                string text = File.ReadAllText(file);
                asset = type == typeof(TextAsset) ? new TextAsset(text) : ScriptableObject.CreateInstance(type);
                EngineHost.Assets[key] = asset;
                if (asset is ScriptableObject)
                {
                    Serializer.Fill(asset, System.Text.Json.Nodes.JsonNode.Parse(text).AsObject());
                }
            }
            else
            {
                asset = EngineHost.Prefab(path, type);
                EngineHost.Assets[key] = asset;
            }

            // Names the asset by its whole path, whereas Unity uses only the file name.
            asset.name = path;
            return asset;
        }
    }
}
