/*
 * Declares a single condition check, CanDo, that implementers answer true or false.
 */
namespace DORLAVEL.TalentTree
{
    public interface IConditionTalent
    {
        bool CanDo();
    }
}
