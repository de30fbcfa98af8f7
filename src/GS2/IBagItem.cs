/*
 * Declares the contract for items that a Unit picks up and takes out.
 */
namespace GS2
{
    public interface IBagItem
    {
        void PickUp(Unit unit);
        void TackOut();
    }
}
