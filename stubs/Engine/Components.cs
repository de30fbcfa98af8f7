// Stand-in for Unity's built-in components that the game's scripts touch: cameras, animation,
// particles, colour text helpers. They hold their state; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        static readonly List<Camera> all = new List<Camera>();
        public Camera() { all.Add(this); }
        /// <summary>The first enabled camera tagged MainCamera, as in Unity.</summary>
        public static Camera main => all.Find(c => c && c.isActiveAndEnabled && c.CompareTag("MainCamera"));
        public float fieldOfView { get; set; } = 60;
        public float orthographicSize { get; set; } = 5;
        public bool orthographic { get; set; }
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; }
    }

    public static partial class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public partial class AnimationClip : Object
    {
        public float length { get; set; } = 1;
    }

    public partial class AnimationState
    {
        public string name { get; internal set; }
        public float length { get; set; } = 1;
        public float time { get; set; }
        public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }
        public float speed { get; set; } = 1;
        public WrapMode wrapMode { get; set; }
        public bool enabled { get; set; }
        public AnimationClip clip { get; set; }
    }

    /// <summary>
    /// Holds named states, one for each of its clips (art: blank placeholders, named after their
    /// asset) and for any other name played; playing one records it as playing.
    /// </summary>
    public partial class Animation : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        [SerializeField] List<AnimationClip> clips = new List<AnimationClip>();
        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }
        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out AnimationState s))
                {
                    AnimationClip c = clips.Find(x => x != null && x.name == name);
                    states[name] = s = new AnimationState { name = name, wrapMode = wrapMode, clip = c, length = c != null ? c.length : 1 };
                }
                return s;
            }
        }
        public bool IsPlaying(string name) => states.TryGetValue(name, out AnimationState s) && s.enabled;
        public bool Play(string name) { foreach (var s in states.Values) s.enabled = false; this[name].enabled = true; this[name].time = 0; return true; }
        public void Stop(string name) { if (states.TryGetValue(name, out AnimationState s)) s.enabled = false; }
        public void Sample() { }
    }

    public partial class ParticleSystem : Component
    {
        public struct MinMaxGradient { public Color color { get; set; } public MinMaxGradient(Color c) { color = c; } public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c); }
        public class MainModule { public MinMaxGradient startColor { get; set; } = new MinMaxGradient(Color.white); }
        [NonSerialized] readonly MainModule mainModule = new MainModule();
        public MainModule main => mainModule;
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public struct CharacterInfo { public int index; public int size; public FontStyle style; public int advance { get; set; } }

    public partial class Font : Object
    {
        public int fontSize { get; set; } = 14;
        public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal) { }
        /// <summary>Advances are estimated from the size: a wide glyph is one em, a narrow one half.</summary>
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size = 0, FontStyle style = FontStyle.Normal)
        {
            if (size <= 0) size = fontSize;
            info = new CharacterInfo { index = ch, size = size, style = style, advance = ch > 0x2E80 ? size : (size + 1) / 2 };
            return true;
        }
    }

    public static partial class ColorUtility
    {
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color(0, 0, 0, 1);
            if (string.IsNullOrEmpty(htmlString)) return false;
            var named = new Dictionary<string, Color> { ["red"] = Color.red, ["green"] = Color.green, ["blue"] = Color.blue, ["white"] = Color.white, ["black"] = Color.black, ["yellow"] = new Color(1, 1, 0), ["grey"] = Color.gray, ["gray"] = Color.gray, ["clear"] = Color.clear };
            if (!htmlString.StartsWith("#")) { if (named.TryGetValue(htmlString.ToLowerInvariant(), out Color c)) { color = c; return true; } return false; }
            string h = htmlString.Substring(1);
            if (h.Length == 3 || h.Length == 4) { string e = ""; foreach (char ch in h) e += new string(ch, 2); h = e; }
            if ((h.Length != 6 && h.Length != 8) || !uint.TryParse(h, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint v)) return false;
            if (h.Length == 6) v = (v << 8) | 0xFF;
            color = new Color32((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
            return true;
        }
        public static string ToHtmlStringRGBA(Color color) { Color32 c = color; return $"{c.r:X2}{c.g:X2}{c.b:X2}{c.a:X2}"; }
    }
}

namespace UnityEngine.Networking { internal static class NamespaceMarker { } }

namespace TMPro
{
    /// <summary>Stand-in for TextMeshPro's UI text.</summary>
    public partial class TextMeshProUGUI : UnityEngine.UI.MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }
}
