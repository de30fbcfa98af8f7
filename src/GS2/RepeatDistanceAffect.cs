/*
 * Distance-triggered affect. Each target update, once the target has moved more than distance from
 * the last trigger point, it issues a new affect built from the stored config at the target's
 * current position.
 */
using UnityEngine;

namespace GS2 {
    /// <summary>
    /// Construct Unit 赞不成熟 只 用于 Construct
    /// 根据 附属  物位移 。当 Construct 移动一定位置时。
    /// 附属物 则产生影响 。激怒 Attrack 
    /// </summary>
    public class RepeatDistanceAffect:AffectBase
    {
        protected float distance;
        protected BaseConfigData affectCData;
        protected Vector3 startPos;
        protected Vector3 lastPos;
        /// <summary>
        /// Example: from a last point (0,0,0), moving to (3,4,0) is exactly 5 and does not fire.
        /// Moving to (3,4,0.1) is just over 5, so it fires and that point becomes the new last
        /// point.
        /// </summary>
        public void Play()
        {

            if (target ==null)
            {
                return;
            }
            if ((target.transform.position - lastPos).magnitude > distance)
            {
                lastPos = target.transform.position;
                // msg.cdName must be an AffectConfigData. Otherwise cd is null and reading
                // cd.pName below throws.
                var cd = affectCData as AffectConfigData;
                // Each fired affect takes two fresh values from OnlyIDSystem, one for affectID and
                // one for level, and is owned and launched by the target itself.
                AffectData data = new AffectData
                {

                    affectID = SingleBase<OnlyIDSystem>.Instance.GetMaxID(),
                    ownerUnitID = target.unitID,
                    lancherID = target.unitID,
                    level = SingleBase<OnlyIDSystem>.Instance.GetMaxID(),
                    cdName = cd,
                    affectTimes = null,
                    pos = target.transform.position,
                    dir = target.transform.rotation.eulerAngles

                };
                Debug.Log("间隔距离召唤" + cd.pName);
                response_150102 resp = new response_150102();
                resp.skillID = 0;
                resp.pos = data.pos;
                resp.affect.Add(data);
                for (int i = 0; i < resp.affect.Count; i++)
                {
                    GS2System.HandleAffect(resp.affect[i]);
                }
            }
        }
        public override void ReturnGo()
        {
            target.UpdateAction -= Play;
            
            base.ReturnGo();
        }

        /// <summary>
        /// Both startPos and lastPos begin at the target's current position, so the first trigger
        /// needs a full distance of movement.
        /// </summary>
        public override void Initial(AffectData msg)
        {
            Debug.Log("开始 间隔一定距离的 重复affect");
            target.UpdateAction += Play;
            startPos = lastPos = target.transform.position;
            affectCData = msg.cdName; 
            distance = 5f;// 应该由可参数配置的

        }
    }
}
