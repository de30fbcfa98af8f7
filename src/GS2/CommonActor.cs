/*
 * Pooled visual actor that attaches under a pivot and exposes the renderer held by its base class.
 */
using UnityEngine;

namespace GS2 {
    public class CommonActor : ActorBase
    {
        private float enableTime;
        private Vector3 localPos;
        /// <summary>
        /// Reparents only when a pivot is given. Position and rotation are set as local values, so
        /// with a null pivot they are relative to whatever parent the object already has. It
        /// returns itself so callers can chain.
        /// </summary>
        public ActorBase Initial(Transform pivot ,Vector3 pos)
        {
            
            enableTime = Time.time;
            if (pivot != null)
            {
                transform.SetParent(pivot);
            }
            transform.localPosition = localPos = pos;
            transform.localRotation= Quaternion.identity;
            return this;
        }
        public Renderer GetRenderer()
        {
            return actorBaseRenderer;
        }
    }
}
