/*
 * Declares a generic contract for types that can return a copy of type T.
 */
namespace DORLAVEL.Inventory
{
    public interface ICopyConstruct<T>
    {
        T Copy();
    }
}
