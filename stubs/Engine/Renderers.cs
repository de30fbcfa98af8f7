// Stand-in for Unity's renderers, the material properties the game sets, and the Animator. Nothing
// is drawn; they hold their state.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) => floats[name] = value;
    }

    public partial class Renderer : Component
    {
        [SerializeField] bool rendererEnabled = true;
        [SerializeField] Material rendererSharedMaterial;
        Material rendererMaterial;
        public bool enabled { get { return rendererEnabled; } set { rendererEnabled = value; } }
        /// <summary>The renderer's own copy of its shared material, made on first use.</summary>
        public Material material
        {
            get { return rendererMaterial ?? (rendererMaterial = rendererSharedMaterial != null ? Instantiate(rendererSharedMaterial) : new Material()); }
            set { rendererMaterial = value; }
        }
        public Material sharedMaterial { get { return rendererSharedMaterial; } set { rendererSharedMaterial = value; } }
        public int sortingOrder { get; set; }
    }

    public partial class MeshRenderer : Renderer { }
    public partial class SkinnedMeshRenderer : Renderer { }

    /// <summary>Records the state it was told to play; animation clips are art and are not shipped.</summary>
    public partial class Animator : Behaviour
    {
        internal string playing;
        public void Play(string stateName) { playing = stateName; }
    }
}
