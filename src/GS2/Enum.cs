/*
 * Declares element kinds, with None as the zero default, and effect replacement modes.
 */
namespace GS2
{
    public enum ElementType
    {
        None,
        O2, Fe, Water, Fire, Laser, Electricity,
    }
    public enum AffectReplaceType
    {
        Replace,
        Layer,
        Repeat,
        OnlyOne
    }
}
