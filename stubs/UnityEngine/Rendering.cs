// Stand-in for Unity's rendering types (Renderer, SpriteRenderer, LineRenderer, TrailRenderer, ParticleSystem, Material, Sprite, Texture2D, Camera, Canvas): state only, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material _material = new Material();
        [System.NonSerialized] private bool _ownsMaterial;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        public Material sharedMaterial
        {
            get { return _material; }
            set { _material = value; _ownsMaterial = false; }
        }

        /// <summary>This renderer's own material: the shared one is copied on first use.</summary>
        public Material material
        {
            get
            {
                if (!_ownsMaterial)
                {
                    // The copy keeps the shared material's name, while Unity names the new
                    // material with " (Instance)" added.
                    _material = _material == null ? new Material() : new Material(_material);
                    _ownsMaterial = true;
                }
                return _material;
            }
            set { _material = value; _ownsMaterial = true; }
        }

        public Material[] materials { get { return new[] { material }; } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] _positions = new Vector3[0];

        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;

        public int positionCount
        {
            get { return _positions.Length; }
            set { System.Array.Resize(ref _positions, value); }
        }

        public void SetVertexCount(int count) { positionCount = count; }

        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < positions.Length && i < _positions.Length; i++) _positions[i] = positions[i];
        }
    }

    public class TrailRenderer : Renderer
    {
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    /// <summary>
    /// Plays on activation (playOnAwake) from time 0, its time going on with the frame's scaled time;
    /// Simulate adds its own time and leaves it paused, as Unity. A system that doesn't loop stops
    /// once its time reaches its duration.
    /// </summary>
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public sealed class ParticleSystem : Component
    {
        private Color _startColor = Color.white;
        private float _duration = 5f;
        private bool _loop = true;
        [System.NonSerialized] private bool _playing;
        [System.NonSerialized] private float _time;

        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get { return _playing; } }
        public float time { get { return _time; } }
        public bool enableEmission { get; set; } = true;
        public MainModule main { get { return new MainModule(this); } }

        public void Simulate(float t, bool withChildren, bool restart)
        {
            ForEach(withChildren, p =>
            {
                p._playing = false;
                if (restart) p._time = 0f;
                p.Advance(t);
            });
        }

        internal override void OnActiveChanged(bool active)
        {
            _playing = active && playOnAwake;
            _time = 0f;
        }

        internal override void FrameTick()
        {
            if (_playing) Advance(Time.deltaTime);
        }

        private void Advance(float t)
        {
            // A looping system's time grows past its duration here, while Unity's time stays
            // within the duration by wrapping.
            _time += t;
            if (!_loop && _time >= _duration)
            {
                _time = _duration;
                // isPlaying turns false once the time reaches the duration. In Unity, a system
                // that stops emitting stays playing until its last particles have died.
                _playing = false;
            }
        }

        private void ForEach(bool withChildren, System.Action<ParticleSystem> action)
        {
            if (!withChildren) action(this);
            else foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>(true)) action(p);
        }

        /// <summary>A view of the system: setting startColor, duration or loop writes through to it.</summary>
        public struct MainModule
        {
            private readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system) { _system = system; }

            public MinMaxGradient startColor
            {
                get { return new MinMaxGradient(_system._startColor); }
                set { _system._startColor = value.color; }
            }

            public float duration
            {
                get { return _system._duration; }
                set { _system._duration = value; }
            }

            public bool loop
            {
                get { return _system._loop; }
                set { _system._loop = value; }
            }
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color) { this.color = color; }

            public Color color { get; set; }

            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

        internal Material() { name = "Default-Material"; }

        public Material(Material source)
        {
            name = source.name;
            mainTextureScale = source.mainTextureScale;
            _offsets = new Dictionary<string, Vector2>(source._offsets);
            _colors = new Dictionary<string, Color>(source._colors);
        }

        public Vector2 mainTextureScale { get; set; } = Vector2.one;

        public Vector2 GetTextureOffset(string name) { return _offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero; }
        public void SetTextureOffset(string name, Vector2 value) { _offsets[name] = value; }
        public Color GetColor(string name) { return _colors.TryGetValue(name, out Color c) ? c : Color.white; }
        public void SetColor(string name, Color color) { _colors[name] = color; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    /// <summary>Pixels the host sets with SetPixel (all clear at first).</summary>
    public class Texture2D : Texture
    {
        private readonly Color[] _pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            _pixels = new Color[width * height];
        }

        public Color GetPixel(int x, int y)
        {
            // Out-of-range coordinates are always clamped here, while Unity clamps or repeats them
            // by the texture's wrap mode.
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return _pixels[y * width + x];
        }

        public void SetPixel(int x, int y, Color color) { _pixels[y * width + x] = color; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        private Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // rect and pivot are ignored here, while in Unity they set the sprite's rect and
            // pivot.
            return new Sprite { texture = texture };
        }
    }

    /// <summary>Orthographic; the screen is Screen.width x Screen.height pixels.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        /// <summary>The first enabled camera tagged "MainCamera" on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (Component c in Runtime.builtins)
                    if (c is Camera cam && !cam.destroyed && cam.enabledField && cam.go.activeInHierarchy && cam.go.CompareTag("MainCamera"))
                        return cam;
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = orthographicSize;
            float halfWidth = halfHeight * Screen.width / Screen.height;
            Vector3 centre = transform.position;
            // The camera's rotation is ignored and the view is taken as looking along +z, while
            // Unity's conversion applies the camera's whole transform.
            return new Vector3(
                centre.x + (position.x / Screen.width * 2f - 1f) * halfWidth,
                centre.y + (position.y / Screen.height * 2f - 1f) * halfHeight,
                centre.z + position.z);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }
}
