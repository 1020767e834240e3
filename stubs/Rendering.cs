// Stand-in for Unity's rendering, GUI, animation and audio types: not Unity, and nothing is drawn or
// heard. Materials keep their properties; audio is a device stand-in that prints "sound: NAME" for
// each clip it starts, so a run shows what would be heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly string[] builtIn = { "Standard", "Hidden/Internal-Colored", "Skybox/Procedural" };
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        /// <summary>The engine's own shaders by name; null for any other.</summary>
        public static Shader Find(string name) => builtIn.Contains(name) ? new Shader { name = name } : null;

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id))
                ids[name] = id = ids.Count;
            return id;
        }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;
        readonly int width;

        public Texture2D(int width, int height)
        {
            this.width = width;
            pixels = new Color[width * height];
        }

        /// <summary>
        /// Coordinates outside the texture throw here, where Unity clamps or repeats them by the
        /// wrap mode.
        /// </summary>
        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;

        public Color GetPixel(int x, int y) => pixels[y * width + x];

        public void Apply() { }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        /// <summary>
        /// The shader is ignored.
        /// </summary>
        public Material(Shader shader) { }

        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<int, float>(source.floats);
            mainTexture = source.mainTexture;
            mainTextureScale = source.mainTextureScale;
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureScale { get; set; } = new Vector2(1, 1);

        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : new Color(1, 1, 1);

        public void SetColor(string name, Color value) => colors[name] = value;

        public float GetFloat(int nameID) => floats.TryGetValue(nameID, out float f) ? f : 0;

        public void SetFloat(int nameID, float value) => floats[nameID] = value;
    }

    public class Renderer : Component
    {
        Material[] sharedMaterials = { new Material((Shader)null) };

        public Material material { get => sharedMaterials[0]; set => sharedMaterials[0] = value; }
        /// <summary>
        /// Unity's getter returns a copy of the array, so storing into it leaves the renderer
        /// unchanged. Here it is the renderer's own array.
        /// </summary>
        public Material[] materials { get => sharedMaterials; set => sharedMaterials = value; }

        // Each copy gets its own materials, as a renderer's instanced materials are its own.
        internal override void Cloned() => sharedMaterials = sharedMaterials.Select(m => new Material(m)).ToArray();
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public Color backgroundColor { get; set; }

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
    }

    public static class RenderSettings
    {
        public static Color fogColor { get; set; }
        public static Material skybox { get; set; }
    }

    public class GUIStyleState
    {
        public Texture2D background;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static int depth { get; set; }

        public static void Label(Rect position, Texture image, GUIStyle style) { }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Does nothing.
        /// </summary>
        public void SetTrigger(string name) { }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>Host: a silent clip with that name and length in seconds.</summary>
        public static AudioClip Create(string name, float length) => new AudioClip { name = name, length = length };
    }

    public class AudioSource : Behaviour
    {
        double endTime = -1;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;

        /// <summary>True until the clip's length has passed.</summary>
        public bool isPlaying => Engine.Now < endTime;

        public void Play()
        {
            if (clip == null)
                return;
            Console.WriteLine("sound: " + clip.name);
            // Pitch is ignored here, though in Unity it changes how long the clip plays.
            endTime = Engine.Now + clip.length;
        }

        public void Stop() => endTime = -1;

        public void PlayOneShot(AudioClip oneShot) => Console.WriteLine("sound: " + oneShot.name);
    }
}
