namespace DORLAVEL.Inventory
{
    /// <summary>
    /// An item held in an inventory cell.
    /// </summary>
    public class ItemInventoryBase
    {
    }
}
