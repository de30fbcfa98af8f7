using System.Collections.Generic;

namespace InputVH
{
    /// <summary>
    /// The input map: each name stands for one button; mapping a name again replaces its button.
    /// </summary>
    public static class InputMgr
    {
        static readonly Dictionary<string, IButton> maps = new Dictionary<string, IButton>();

        public static void SetMap(string name, IButton button)
        {
            maps[name] = button;
        }

        public static bool ContainsMap(string name)
        {
            return maps.ContainsKey(name);
        }

        /// <summary>
        /// Null for a name that is not mapped.
        /// </summary>
        public static IButton GetButton(string name)
        {
            IButton button;
            maps.TryGetValue(name, out button);
            return button;
        }

        public static void Clear()
        {
            maps.Clear();
        }
    }
}
