/*
 * Tuning values for the slingshot control; the constructor names SlingshotControlAffect as its
 * type.
 */
using UnityEngine;
namespace GS2
{
    public class SlingshotControlCD : AffectConfigData
    {
        public float MaxSpeed = 5;
        public float AccelerateSpeed = 5;
        public float JumpSpeed = 10;

        public SlingshotControlCD()
        {
            typeName = "SlingshotControlAffect";
        }
    }
}
