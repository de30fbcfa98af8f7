// Stand-in for Odin Inspector's Sirenix.Utilities collection extensions.
using System.Collections.Generic;

namespace Sirenix.Utilities
{
    public static class CollectionExtensions
    {
        public static bool IsNullOrEmpty<T>(this IList<T> list)
        {
            return list == null || list.Count == 0;
        }
    }
}
