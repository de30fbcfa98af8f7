// Stand-in for Unity's audio: an AudioSource that keeps its play state and volume (no sound is made),
// and the imported-only UnityEngine.PlayerLoop namespace.
namespace UnityEngine
{
    public partial class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
    }
}

namespace UnityEngine.PlayerLoop { internal static class PlayerLoopNamespace { } }
