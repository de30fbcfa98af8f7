using UnityEngine;

namespace GS2
{
    /// <summary>
    /// The footprint of a model on the ground plane: a circle of radius, or a box of boxSize.
    /// </summary>
    public class ActorSize : MonoBehaviour
    {
        public bool isCircle = true;
        public float radius = 0.5f;
        public Vector3 boxSize = Vector3.one;

        /// <summary>
        /// Half the box's diagonal on the ground plane: the circle that holds the box.
        /// </summary>
        public float boxRadius()
        {
            return new Vector2(boxSize.x, boxSize.z).magnitude / 2;
        }
    }
}
