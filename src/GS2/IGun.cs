/*
 * Declares what a gun exposes: per-update firing, target, range and aim queries, cooldown tuning,
 * and entering or leaving fire state toward a unit or a point, plus callbacks.
 */
namespace GS2
{
    public interface IGun
    {
        void UpdateFire();
        int GetCurTargetUnit();
        float GetRange();
        float GetPerfectAttackDistance();
        float GetAngle();
        string GetThrowerName();
        UnityEngine.Vector3 GetOriginalDir();
        int SelfTeamID();
        /// <summary>
        /// Both values are passed by ref, so an implementer can change the caller's values in
        /// place.
        /// </summary>
        void GetFireCD(ref float addPara, ref float mulPara);
        void InFireState(bool fireState, GSU target);
        void InFireState(bool fireState, UnityEngine.Vector3 targetPoint);
        System.Action<bool, UnityEngine.Vector3, GSU> InFireStateVector3 { get; set; }
        System.Action FireOnce { get; set; }
        
    }
}
