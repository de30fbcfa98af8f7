// Stand-in for Unity's immediate-mode GUILayout: no input reaches it here, so no button is pressed.
namespace UnityEngine
{
    public static partial class GUILayout
    {
        public static bool Button(string text) => false;
    }
}
