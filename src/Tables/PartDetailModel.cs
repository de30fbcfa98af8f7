/*
 * Maps one table row's cells onto read-only part properties.
 */
namespace Tables
{
	public class PartDetailModel : BaseModel
    {
    	/// <summary>
    	/// Reading starts at index 1, so cell 0 is skipped and cells 1 to 5 are used; a non-numeric
    	/// cell 1 makes int.Parse throw.
    	/// </summary>
    	public override void initModel(string[] tabledata)
        {
    		int orderid = 1;
			partTypeID = int.Parse(tabledata[orderid++]);
			itemName = tabledata[orderid++];
			describe = tabledata[orderid++];
			iconPath = tabledata[orderid++];
			signPath = tabledata[orderid++];
    	}
		public int partTypeID {  get; private set; }
    
		public string itemName {  get; private set; }
    
		public string describe {  get; private set; }
    
		public string iconPath {  get; private set; }
    
		public string signPath {  get; private set; }
    
    }
}
