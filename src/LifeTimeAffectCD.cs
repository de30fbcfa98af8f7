/// <summary>
/// Config of the affect that ends its unit's life (a bullet's, say) after its time.
/// </summary>
public class LifeTimeAffectCD : AffectConfigData
{
    public LifeTimeAffectCD()
    {
        typeName = "LifeTimeAffect";
    }
}
