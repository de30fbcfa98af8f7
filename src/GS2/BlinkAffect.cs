/*
 * One-shot teleport affect: on its first update it spawns a pooled "LightJump" effect, then moves
 * the target to the stored position and hands the affect back.
 */
using System;
using UnityEngine;
namespace GS2
{
    public class BlinkAffect : AffectBase
    {
        protected Vector3 targetPos;
        public void Play()
        {
            // The effect is placed at the target's position before the move, so it marks where the
            // jump started. ReturnGOAff then ends the affect.
            Action<GameObject> callBackOn=(gotemp)=> {
                gotemp.GetComponent<DelayActor>().Initial(null, target.transform.position);
                target.transform.position = targetPos;
                target.ReturnGOAff(this);                                       
            };

            ItemPoolManager.Instance.GetItem("LightJump", callBackOn);
        }
        public override void ReturnGo()
        {
            target.UpdateAction -= Play;
            base.ReturnGo();
        }
        public override void Initial(AffectData msg)
        {
            target.UpdateAction += Play;
            targetPos = msg.pos;
        }

    }
}
