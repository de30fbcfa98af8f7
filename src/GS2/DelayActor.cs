/*
 * Pooled effect actor that returns itself to the pool lifeTime seconds after Initial, checked on
 * the Updater's fixed-update event.
 */
using UnityEngine;
namespace GS2 {
    /// <summary>
    /// duration auto die
    /// </summary>
    public class DelayActor : ActorBase
    {
        public float lifeTime=1f;
        private float enableTime;
        private Vector3 localPos;
        /// <summary>
        /// isWorldPos picks world or local placement. Each call adds one more fixed-update handler,
        /// and ReturnGo removes one.
        /// </summary>
        public void Initial(Transform pivot, Vector3 pos,bool isWorldPos=false)
        {
            enableTime = Time.time;
            if (pivot != null)
            {
                transform.SetParent(pivot);
            }
            if (isWorldPos)
            {
                transform.position = localPos = pos;
            }
            else
            {
                transform.localPosition = localPos = pos;
            }
            
            SingletonBehaviour<Updater>.Instance.onFixedUpdate += FiexedUpdate;
        }
        /// <summary>
        /// Example: with lifeTime=1 and Initial at t=4.0, the first fixed update after t=5.0
        /// returns the actor.
        /// </summary>
        void FiexedUpdate(float dt)
        {
            if (Time.time - enableTime > lifeTime)
            {
                ReturnGo();
            }
        }
        public override void ReturnGo()
        {
             
            base.ReturnGo();
            SingletonBehaviour<Updater>.Instance.onFixedUpdate -= FiexedUpdate;
        }
    }
}
