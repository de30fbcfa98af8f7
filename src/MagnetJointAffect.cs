/*
 * An affect that, on Initial, connects a joint on its owner unit to a joint on another unit and
 * then hands itself back through the owner's ReturnGOAff. The message carries the other unit's ID
 * as its first number, that unit's joint name as its first string and the owner's joint name as
 * its second. It uses the Replace type and shows no icon.
 */
using GS2;

public class MagnetJointAffect : AffectBase {
    public int targetUnitID = 0;
    public string jointName = "";
    public override AffectReplaceType GetRelaceType() {
        return AffectReplaceType.Replace;
    }
    public override bool ShowIcon() {
        return false;
    }
    public override string AffectIconName() {
        return "MagnetJoint";
    }

    public override void InitialAffectCData(AffectConfigData cData) {
        base.InitialAffectCData(cData);
 
    }
    public override void Initial(AffectData msg) {
        if (msg.nums.Count != 1 || msg.strs.Count != 2) {
            UnityEngine.Debug.LogError(" target BKJoint cant be found, nums  count = " + msg.nums.Count + " , strs count = "  + msg.strs.Count); 
        }
        UnityEngine.Debug.LogWarning("准备去 挂载啦 targetUnitID==" + msg.nums[0] + " ,jointName ==" + jointName);
        // The numeric entry is truncated to an int unit ID.
        targetUnitID = (int)msg.nums[0];
        jointName = msg.strs[0];
        //目标
        UnitBKJoint targetJoint = SingletonBehaviour<FieldManager>.Instance.GetUnit(targetUnitID).GetJoint(jointName);

        //自己这一边  附着在 target 身上
        UnitBKJoint selfJoint = target.GetJoint(msg.strs[1]);

        // The other unit's joint is passed first and the owner's joint second.
        JointConnection.ConnectJoint(targetJoint, selfJoint, false); 

        target.ReturnGOAff(this);

    }
}
