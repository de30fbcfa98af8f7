using UnityEngine;

namespace GS2
{
    /// <summary>
    /// A named point on a unit where another unit's joint can be joined.
    /// </summary>
    public class UnitBKJoint : MonoBehaviour
    {
    }
}
