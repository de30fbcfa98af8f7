// Stand-in for Odin Inspector's attributes (Sirenix), which only the editor reads.
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class RequiredAttribute : Attribute
    {
        public RequiredAttribute() { }
        /// <summary>
        /// The message is ignored here, whereas Odin keeps it as ErrorMessage.
        /// </summary>
        public RequiredAttribute(string errorMessage) { }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class HorizontalGroupAttribute : Attribute
    {
        public HorizontalGroupAttribute(string group = "_DefaultHorizontalGroup", float width = 0, int marginLeft = 0, int marginRight = 0, float order = 0) { }
    }
}

namespace Sirenix.Utilities { internal static class NamespaceMarker { } }
