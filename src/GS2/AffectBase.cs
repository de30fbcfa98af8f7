using UnityEngine;

namespace GS2
{
    /// <summary>
    /// A behaviour a unit carries: a component on the unit, set up from its config data and then
    /// from the affect message, and handed back through the unit.
    /// </summary>
    public class AffectBase : MonoBehaviour
    {
        public Unit target;
        public AffectConfigData selfCData;
        public long ID;
        bool returned;

        public virtual void InitialAffectCData(AffectConfigData cData)
        {
            selfCData = cData;
        }

        public virtual void Initial(AffectData msg)
        {
        }

        /// <summary>
        /// Sets the affect up on the unit and puts it on the unit's list; null when it has already
        /// handed itself back while starting. In edit mode it is set up but not started.
        /// </summary>
        public AffectBase HandleAffect(Unit unit, AffectData msg)
        {
            target = unit;
            ID = msg.affectID;
            InitialAffectCData(msg.cdName as AffectConfigData);
            if (!GS2System.IsEdit())
            {
                Initial(msg);
            }
            if (returned)
            {
                return null;
            }
            SingletonBehaviour<AffectManager>.Instance.AddAffect(this);
            unit.AddAffect(this);
            return this;
        }

        public virtual void ReturnGo()
        {
            returned = true;
            SingletonBehaviour<AffectManager>.Instance.RemoveAffect(this);
            Destroy(this);
        }

        public virtual bool ShowIcon()
        {
            return false;
        }

        public virtual string AffectIconName()
        {
            return string.Empty;
        }

        public virtual AffectReplaceType GetRelaceType()
        {
            return AffectReplaceType.Layer;
        }

        public Unit GetTarget()
        {
            return target;
        }
    }
}
