namespace GS2
{
    /// <summary>
    /// What the unit is made of (its elements), which decides how lines meet it.
    /// </summary>
    public class MetalAffect : AffectBase
    {
        public MetalInfo metalInfo;

        public override void InitialAffectCData(AffectConfigData cData)
        {
            base.InitialAffectCData(cData);
            metalInfo = (cData as MetalAffectCD).metalInfo;
        }

        /// <summary>
        /// Null when the unit carries no MetalAffect.
        /// </summary>
        public static MetalInfo GetMetalInfo(Unit unit)
        {
            MetalAffect aff = unit.GetAffect<MetalAffect>();
            return aff != null ? aff.metalInfo : null;
        }
    }
}
