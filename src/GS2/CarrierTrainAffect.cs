/*
 * Timed training affect. Initial stamps a start time, and Play, run on every target update, calls
 * Summon once after duration seconds. The affect ends after duration plus coolDown.
 */
using System.Linq;
using UnityEngine;
namespace GS2
{
    public class CarrierTrainAffect : AffectBase
    {
        public float duration=3;
        public float coolDown=2;
        public Unit owner;
        public bool isInitial;
        public bool hacSummon;
        public float startTrainTime;
        public int newUnitID;
        /// <summary>
        /// With the defaults duration=3 and coolDown=2, training that starts at t=0 summons on the
        /// first update after t=3 and returns on the first update after t=5. hacSummon keeps Summon
        /// to a single call.
        /// </summary>
        public void Play()
        {
            if (isInitial)
            {
                if (!hacSummon)
                {
                    if (Time.time - startTrainTime > duration)
                    {
                        hacSummon = true;
                        Summon();
                    }
                }
                if (Time.time - startTrainTime > duration+coolDown)
                {
                    target.ReturnGOAff(this);
                }
            }
        }
        public override void ReturnGo()
        {
            target.UpdateAction -= Play;
            
            base.ReturnGo();
        }

        public override bool ShowIcon()
        {
            return true;
        }
        public override string AffectIconName()
        {
            return string.Concat("Demon-Icon-Small");
        }
        public override void Initial(AffectData msg)
        {

            target.UpdateAction += Play;
            owner = target;
            // level carries the ID of the unit to summon, not a strength value.
            newUnitID = (int)msg.level;
            isInitial = true;
            startTrainTime = Time.time;

        }


        /// <summary>
        /// Builds the summon request. It takes a fresh affect ID from OnlyIDSystem, sets both owner
        /// and launcher to the training unit, and places the result 10 units along world -X from
        /// the owner (see GetUnitPos).
        /// </summary>
        public void Summon()
        {
            
            Debug.Log("训练完成 召唤 士兵"+newUnitID);
            AffectData data = new AffectData
            {

                affectID = SingleBase<OnlyIDSystem>.Instance.GetMaxID(),
                ownerUnitID = owner.unitID,
                lancherID = owner.unitID,
                level = newUnitID,
                affectTimes=null,
                pos=GetUnitPos(),
            };

            response_150102 resp = new response_150102();
            resp.skillID = ID;
            resp.pos = data.pos;
            resp.affect.Add(data);

        }

        Vector3 GetUnitPos()
        {
            return this.owner.transform.position + Vector3.left * 10;
        }

    }
}
