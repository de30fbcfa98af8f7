using UnityEngine;

namespace GS2
{
    /// <summary>
    /// A named point on a unit where another unit's joint can be joined; connected is the joint on
    /// the other side.
    /// </summary>
    public class UnitBKJoint : MonoBehaviour
    {
        public UnitBKJoint connected;
    }
}
