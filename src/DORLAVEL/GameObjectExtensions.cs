/*
 * Returns true only for a Unity object that has been destroyed while its C# reference is still
 * non-null.
 */
using UnityEngine;

namespace DORLAVEL
{
    public static class GameObjectExtensions
    {
        public static bool IsDestroyed(this GameObject gameObject)
        {
            return gameObject == null && !ReferenceEquals(gameObject, null);
        }
    }
}
