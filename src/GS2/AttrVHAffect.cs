/*
 * Takes its start value and bounds from AttrVHAffectCD and clamps every change into them; with cur
 * 3, min 0 and max 3, ChangeHP(-5) gives 0.
 */
using UnityEngine;

namespace GS2
{
    /// <summary>
    /// The unit's hit points, kept between min and max.
    /// </summary>
    public class AttrVHAffect : AffectBase
    {
        public float cur;
        public float min;
        public float max;

        public override void InitialAffectCData(AffectConfigData cData)
        {
            base.InitialAffectCData(cData);
            AttrVHAffectCD cd = cData as AttrVHAffectCD;
            cur = cd.cur;
            min = cd.min;
            max = cd.max;
        }

        public void ChangeHP(int value)
        {
            cur = Mathf.Clamp(cur + value, min, max);
        }
    }
}
