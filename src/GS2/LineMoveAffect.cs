using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GS2
{
    /// <summary>
    /// Moves its unit in a straight line at its own speed (at most maxSpeed), plus the pushes of
    /// the unit's IMoverBuff affects, each frame.
    /// </summary>
    public class LineMoveAffect : AffectBase, IMover
    {
        public float maxSpeed;
        protected Vector3 speed;
        float startSpeed;
        List<IMoverBuff> buffs = new List<IMoverBuff>();

        public Vector3 speedMover { get; set; }

        public override void InitialAffectCData(AffectConfigData cData)
        {
            base.InitialAffectCData(cData);
            LineMoveAffectCD cd = cData as LineMoveAffectCD;
            maxSpeed = cd.maxSpeed;
            startSpeed = cd.speed;
        }

        /// <summary>
        /// Starts along the message's direction.
        /// </summary>
        public override void Initial(AffectData msg)
        {
            base.Initial(msg);
            SetSpeed(Quaternion.Euler(msg.dir) * Vector3.forward * startSpeed);
            target.UpdateAction += Move;
        }

        public override void ReturnGo()
        {
            target.UpdateAction -= Move;
            base.ReturnGo();
        }

        public void SetSpeed(Vector3 speed)
        {
            this.speed = Vector3.ClampMagnitude(speed, maxSpeed);
        }

        void Move()
        {
            speedMover = speed;
            buffs.Clear();
            target.GetAffect<IMoverBuff>(buffs, false);
            foreach (IMoverBuff buff in buffs.OrderBy(b => b.weight))
            {
                buff.UpdateSpeed(this);
            }
            target.transform.position += speedMover * Time.deltaTime;
        }
    }
}
