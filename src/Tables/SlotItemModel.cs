/*
 * Maps one table row's cells onto read-only slot item properties.
 */
namespace Tables
{
	public class SlotItemModel : BaseModel
    {
    	public override void initModel(string[] tabledata)
        {
    		// Cells 1 to 4 are read in order, skipping cell 0; itemID and num must hold integer
    		// text.
    		int orderid = 1;
			itemID = int.Parse(tabledata[orderid++]);
			picPath = tabledata[orderid++];
			num = int.Parse(tabledata[orderid++]);
			content = tabledata[orderid++];
    	}
		public int itemID {  get; private set; }
    
		public string picPath {  get; private set; }
    
		public int num {  get; private set; }
    
		public string content {  get; private set; }
    
    }
}
