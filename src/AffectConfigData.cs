/// <summary>
/// Config data of an affect; typeName names the affect class it creates.
/// </summary>
public class AffectConfigData : BaseConfigData
{
}
