using UnityEngine;

namespace GS2
{
    public static class JointConnection
    {
        /// <summary>
        /// Joins the child joint's unit to the parent joint: the unit moves under the parent joint
        /// and becomes a descendant of the parent's unit. With worldPositionStays false it is
        /// placed so that the two joints meet.
        /// </summary>
        public static void ConnectJoint(UnitBKJoint parentJoint, UnitBKJoint childJoint, bool worldPositionStays)
        {
            Unit child = Unit.GetUnitFather(childJoint.transform);
            child.transform.SetParent(parentJoint.transform, worldPositionStays);
            if (!worldPositionStays)
            {
                child.transform.position += parentJoint.transform.position - childJoint.transform.position;
            }
            child.owner = Unit.GetUnitFather(parentJoint.transform);
        }
    }
}
