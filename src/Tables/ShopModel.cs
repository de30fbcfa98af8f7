/*
 * Maps one table row's cells onto read-only shop entry properties.
 */
namespace Tables
{
	public class ShopModel : BaseModel
    {
    	public override void initModel(string[] tabledata)
        {
    		// Cell 0 is skipped and cells 1 to 8 are read in order, so a row needs at least nine
    		// cells or the array index throws.
    		int orderid = 1;
			id = int.Parse(tabledata[orderid++]);
			goodsPage = int.Parse(tabledata[orderid++]);
			itemID = int.Parse(tabledata[orderid++]);
			maskRes = tabledata[orderid++];
			currencyType = int.Parse(tabledata[orderid++]);
			// Kept as raw text instead of being parsed as a number.
			currencyAmount = tabledata[orderid++];
			buyAmount = int.Parse(tabledata[orderid++]);
			maxBuyAmount = int.Parse(tabledata[orderid++]);
    	}
		public int id {  get; private set; }
    
		public int goodsPage {  get; private set; }
    
		public int itemID {  get; private set; }
    
		public string maskRes {  get; private set; }
    
		public int currencyType {  get; private set; }
    
		public string currencyAmount {  get; private set; }
    
		public int buyAmount {  get; private set; }
    
		public int maxBuyAmount {  get; private set; }
    
    }
}
