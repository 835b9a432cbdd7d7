// Stand-in for the Unity engine (not the engine itself): art, sprites, audio, animator and particle
// components keep the state that the game sets and reads; nothing is drawn or heard.

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width => 64;
        public virtual int height => 64;
    }
    public class Texture2D : Texture { }
    public class Material : Object { public Color color = Color.white; }
    public class Font : Object { }
    public class AudioClip : Object { public float length = 1f; }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
    }

    /// <summary>Blank art: 64 x 64 pixels (or the size its text file in Resources gives) at 1 pixel a world unit.</summary>
    public class Sprite : Object
    {
        internal Vector2 size = new Vector2(64, 64);
        public Texture2D texture = new Texture2D();
        public Rect rect => new Rect(0, 0, size.x, size.y);
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(size.x, size.y, 0));
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class AudioListener : Behaviour { public static float volume = 1f; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop, ignoreListenerVolume;
        public bool isPlaying { get; private set; }
        private float startedAt;
        public float time => isPlaying ? Time.time - startedAt : 0f;
        public void Play() { isPlaying = clip != null; startedAt = Time.time; }
        public void Stop() { isPlaying = false; }
    }

    public class Animator : Behaviour
    {
        /// <summary>The state last played.</summary>
        public string currentState;
        public void Play(string state) { currentState = state; }
        public void Play(string state, int layer) { currentState = state; }
        public void Play(string state, int layer, float normalizedTime) { currentState = state; }
        public int GetLayerIndex(string name) => name == "Base Layer" ? 0 : -1;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
