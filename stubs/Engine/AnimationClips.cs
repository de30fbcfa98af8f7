// Stand-in for Unity's Animation.GetClip and TrackedReference (an AnimationState reads as true when it exists).
namespace UnityEngine
{
    public class TrackedReference
    {
        public static implicit operator bool(TrackedReference exists) => (object)exists != null;
    }

    public partial class AnimationState : TrackedReference { }

    public partial class Animation
    {
        /// <summary>The clip of that name, or null.</summary>
        public AnimationClip GetClip(string name)
        {
            return clips.Find(c => c != null && c.name == name);
        }
    }
}
