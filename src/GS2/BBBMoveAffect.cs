namespace GS2
{
    /// <summary>
    /// The player's mover. originalSpeed keeps the configured top speed, so upgrades set maxSpeed
    /// as a multiple of it.
    /// </summary>
    public class BBBMoveAffect : LineMoveAffect
    {
        public float originalSpeed;

        public override void InitialAffectCData(AffectConfigData cData)
        {
            base.InitialAffectCData(cData);
            originalSpeed = maxSpeed;
        }
    }
}
