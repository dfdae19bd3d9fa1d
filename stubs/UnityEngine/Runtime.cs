// Stand-in for the Unity engine's services (not the engine): no renderer, physics engine or device;
// where one would act, these keep the values. Only the members the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) => values.ContainsKey(key);

        public static int GetInt(string key) => values.TryGetValue(key, out object v) ? (int)v : 0;

        public static void SetInt(string key, int value) => values[key] = value;

        public static float GetFloat(string key) => values.TryGetValue(key, out object v) ? (float)v : 0f;

        public static void SetFloat(string key, float value) => values[key] = value;

        public static string GetString(string key) => values.TryGetValue(key, out object v) ? (string)v : "";

        public static void SetString(string key, string value) => values[key] = value;
    }

    public static class SystemInfo
    {
        /// <summary>The same on one machine.</summary>
        public static string deviceUniqueIdentifier { get; } =
            Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
    }

    public static class Application
    {
        /// <summary>The game's version; the host may set it.</summary>
        public static string version { get; set; } = "1.0";

        /// <summary>The last address opened, for the host to read.</summary>
        public static string openedURL { get; private set; }

        public static void OpenURL(string url) => openedURL = url;
    }

    public static class QualitySettings
    {
        static int level;

        public static void SetQualityLevel(int index) => level = index;

        public static int GetQualityLevel() => level;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;

        public static int height { get; set; } = 1080;
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>
        /// An axis that was never set gives 0 here, whereas Unity throws an ArgumentException for
        /// an axis not set up in its input manager.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
    }

    public static class ScreenCapture
    {
        /// <summary>No renderer: it logs the path and writes nothing.</summary>
        public static void CaptureScreenshot(string filename) => Debug.Log("screenshot (not written): " + filename);
    }

    public static class Resources
    {
        /// <summary>The registered asset at path; sprites and textures are blank placeholders named by it.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(Sprite)) return (T)(Object)new Sprite { name = path };
            return Load(path) as T;
        }

        /// <summary>
        /// A path with no registered asset gives a new Texture2D named by the path, whereas Unity's
        /// Resources.Load returns null for a missing asset.
        /// </summary>
        public static Object Load(string path) =>
            Host.assets.TryGetValue(path, out GameObject asset) ? asset : new Texture2D { name = path };
    }

    public class AsyncOperation
    {
        internal string sceneName;

        /// <summary>
        /// Starts at 0.9 instead of rising from 0 as Unity's does while a scene loads.
        /// </summary>
        public float progress { get; internal set; } = 0.9f;

        public bool isDone { get; internal set; }

        public bool allowSceneActivation { get; set; } = true;
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public class GUISkin : Object { }

    public class Renderer : Component
    {
        Material own;

        /// <summary>This renderer's own material.</summary>
        public Material material { get => own ??= new Material(); set => own = value; }
    }

    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;
    }

    public class Camera : Behaviour { }

    public static class GUI
    {
        static Vector2 offset;

        public static GUISkin skin { get; set; }

        public static void BeginGroup(Rect position) => offset = new Vector2(offset.x + position.x, offset.y + position.y);

        /// <summary>
        /// Resets the offset to zero instead of restoring the enclosing group's offset, so nested
        /// groups do not unwind one level at a time as they do in Unity.
        /// </summary>
        public static void EndGroup() => offset = new Vector2(0, 0);

        /// <summary>True where the host's click lies in the rect.</summary>
        public static bool Button(Rect position, Texture image) =>
            Host.guiClick is Vector2 p && new Rect(position.x + offset.x, position.y + offset.y, position.width, position.height).Contains(p);
    }

    public class Light : Behaviour
    {
        readonly Dictionary<LightEvent, List<CommandBuffer>> buffers = new Dictionary<LightEvent, List<CommandBuffer>>();

        public CommandBuffer[] GetCommandBuffers(LightEvent evt) => buffers.TryGetValue(evt, out var list) ? list.ToArray() : new CommandBuffer[0];

        public void AddCommandBuffer(LightEvent evt, CommandBuffer buffer)
        {
            if (!buffers.ContainsKey(evt)) buffers[evt] = new List<CommandBuffer>();
            buffers[evt].Add(buffer);
        }

        public void RemoveCommandBuffer(LightEvent evt, CommandBuffer buffer)
        {
            if (buffers.ContainsKey(evt)) buffers[evt].Remove(buffer);
        }
    }

    public struct WheelHit
    {
        public float sidewaysSlip;
        public Vector3 point;
    }

    public class WheelCollider : Component
    {
        public Vector3 center { get; set; }
        public float radius { get; set; }
        public float suspensionDistance { get; set; }
        public float steerAngle { get; set; }
        public float rpm { get; set; }

        /// <summary>The contact the host sets; no physics engine works it out.</summary>
        public WheelHit groundHit;

        /// <summary>
        /// Always reports contact, whereas Unity returns false while the wheel is off the ground.
        /// </summary>
        public bool GetGroundHit(out WheelHit hit)
        {
            hit = groundHit;
            return true;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        /// <summary>The only collider is the ground, a plane at height 0.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Vector3 dir = direction * (1 / direction.magnitude);
            if (dir.y >= 0 || origin.y < 0) return false;
            float distance = origin.y / -dir.y;
            if (distance > maxDistance) return false;
            hitInfo.point = origin + dir * distance;
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Held at 0.9 while activation is not allowed; the host builds the scene on the next frame after.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { sceneName = sceneName };
            Host.loads.Add(op);
            return op;
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum LightEvent { AfterScreenspaceMask }

    public enum BuiltinRenderTextureType { CurrentActive }

    public struct RenderTargetIdentifier
    {
        /// <summary>
        /// Ignores its argument, so every identifier is alike; Unity's keeps the texture type.
        /// </summary>
        public RenderTargetIdentifier(BuiltinRenderTextureType type) { }
    }

    /// <summary>No renderer: it only keeps the textures it is given.</summary>
    public class CommandBuffer
    {
        internal readonly Dictionary<string, RenderTargetIdentifier> textures = new Dictionary<string, RenderTargetIdentifier>();

        public string name { get; set; }

        public void SetGlobalTexture(string name, RenderTargetIdentifier value) => textures[name] = value;
    }
}
