// Stand-ins for the camera image effects and for engine and plug-in namespaces that the scripts only import.
namespace UnityStandardAssets.ImageEffects
{
    public class DepthOfFieldDeprecated : UnityEngine.MonoBehaviour { }
}

/// <summary>Stand-in for the mobile bloom image effect.</summary>
public class FastMobileBloom : UnityEngine.MonoBehaviour { }

namespace DarkTonic.MasterAudio { internal static class NamespaceMarker { } }
namespace UnityEngine.UI.Extensions { internal static class NamespaceMarker { } }
namespace UnityEngine.Playables { internal static class NamespaceMarker { } }
