// Stand-in for the Unity engine (not the engine itself): logging, application, screen, cursor,
// input fed from outside, layers and the orthographic camera on a 1024 x 768 screen.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Where the log goes (the start's output).</summary>
        public static Action<string> sink = s => Console.Error.WriteLine(s);
        public static void Log(object message) => sink(message?.ToString());
        public static void LogError(object message) => sink("Error: " + message);
        public static void LogException(Exception e) => sink("Exception: " + e);
    }

    public static class Application
    {
        /// <summary>GAME_DATA_DIR when set, else a per-user folder.</summary>
        public static string persistentDataPath =>
            Environment.GetEnvironmentVariable("GAME_DATA_DIR") is string d && d.Length > 0 ? d
            : System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "snake-game");
        public static void Quit() { EngineLoop.quitRequested = true; }
    }

    public struct Resolution { public int width, height; }

    public static class Screen
    {
        public static int width = 1024;
        public static int height = 768;
        public static bool fullScreen;
        /// <summary>
        /// This stays 1024 x 768 even after SetResolution, whereas Unity reports the display's
        /// current mode.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = 1024, height = 768 };
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static bool visible = true;
        public static Texture2D current;
        /// <summary>
        /// The hotspot and mode are ignored and only the texture is recorded, unlike Unity, which
        /// uses both to draw the cursor.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) { current = texture; }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, LeftArrow, RightArrow, UpArrow, DownArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        LeftControl, RightControl, LeftAlt, RightAlt, LeftShift, RightShift, Mouse0, Mouse1, Mouse2
    }

    /// <summary>Input fed by the start between frames: held keys and buttons, the pointer and the scroll.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly Dictionary<KeyCode, int> downAt = new Dictionary<KeyCode, int>();
        private static readonly Dictionary<KeyCode, int> upAt = new Dictionary<KeyCode, int>();
        public static Vector3 mousePosition;
        public static float scroll;

        /// <summary>Holds or releases a key from the next frame on.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down == held.Contains(key)) return;
            if (down) { held.Add(key); downAt[key] = Time.frameCount + 1; }
            else { held.Remove(key); upAt[key] = Time.frameCount + 1; }
        }
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => downAt.TryGetValue(key, out int f) && f == Time.frameCount;
        public static bool GetKeyUp(KeyCode key) => upAt.TryGetValue(key, out int f) && f == Time.frameCount;
        public static bool GetMouseButton(int b) => GetKey(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonUp(int b) => GetKeyUp(KeyCode.Mouse0 + b);
        /// <summary>
        /// Every axis but the scroll wheel reads 0 here, where Unity reads axes such as Horizontal
        /// from its input settings.
        /// </summary>
        public static float GetAxis(string axis) => axis == "Mouse ScrollWheel" ? scroll : 0f;
    }

    public struct LayerMask
    {
        public int value;
        private static readonly string[] names =
            { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "WallLayer", "SnakeHeadLayer",
              "SnakeBodyLayer", "CandyLayer", "LargeCandyLayer", "PowerUpsLayer" };
        public static int NameToLayer(string name) => Array.IndexOf(names, name);
        public static int GetMask(params string[] layers) => layers.Sum(l => 1 << NameToLayer(l));
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    /// <summary>An orthographic camera on the 1024 x 768 screen.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 384f;
        /// <summary>
        /// The first enabled camera on an active scene object is taken, whatever its tag, unlike
        /// Unity, which looks for a camera tagged MainCamera.
        /// </summary>
        public static Camera main =>
            EngineLoop.SceneObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        private float UnitsPerPixel => orthographicSize * 2f / Screen.height;
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }
    }
}
