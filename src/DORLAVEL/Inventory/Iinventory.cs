namespace DORLAVEL.Inventory
{
    /// <summary>
    /// 背包界面接口
    /// </summary>
    public interface Iinventory
    {
        /// <summary>
        /// 推入
        /// </summary>
        bool PushItem(ItemInventoryBase item);

        /// <summary>
        /// 弹出指定项物体
        /// </summary>
        ItemInventoryBase PopItem(int cellIndex, out string msg, uint amount = 1);
    }
}
