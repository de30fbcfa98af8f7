using System.Collections.Generic;
using UnityEngine;

namespace GS2
{
    /// <summary>
    /// Turns the unit about the world up axis each frame at its own speed plus the spin of the
    /// unit's knock-back rotations, in degrees per second.
    /// </summary>
    public class UnitRotateAffect : AffectBase
    {
        public float angleSpeed;
        List<BBBeatBackRotateAffect> spins = new List<BBBeatBackRotateAffect>();

        public override void InitialAffectCData(AffectConfigData cData)
        {
            base.InitialAffectCData(cData);
            UnitRotateAffectCD cd = cData as UnitRotateAffectCD;
            angleSpeed = cd.angleSpeed;
        }

        public override void Initial(AffectData msg)
        {
            base.Initial(msg);
            target.UpdateAction += Rotate;
        }

        public override void ReturnGo()
        {
            target.UpdateAction -= Rotate;
            base.ReturnGo();
        }

        void Rotate()
        {
            float speed = angleSpeed;
            spins.Clear();
            target.GetAffect<BBBeatBackRotateAffect>(spins, false);
            for (int i = 0; i < spins.Count; i++)
            {
                spins[i].UpdateSpeed(ref speed);
            }
            target.transform.Rotate(Vector3.up, speed * Time.deltaTime, Space.World);
        }
    }
}
