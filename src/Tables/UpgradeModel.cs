/*
 * Maps one table row's cells onto read-only upgrade properties, mixing integers, decimals and
 * text.
 */
using System.Globalization;

namespace Tables
{
	public class UpgradeModel : BaseModel
    {
    	public override void initModel(string[] tabledata)
        {
    		// Cell 0 is skipped and cells 1 to 9 are read in order; the first four must hold
    		// integer text.
    		int orderid = 1;
			ID = int.Parse(tabledata[orderid++]);
			level = int.Parse(tabledata[orderid++]);
			type = int.Parse(tabledata[orderid++]);
			maxHp = int.Parse(tabledata[orderid++]);
			// Decimals are read with a '.' separator, whatever the culture.
			recoveryInterval = float.Parse(tabledata[orderid++], CultureInfo.InvariantCulture);
			width = float.Parse(tabledata[orderid++], CultureInfo.InvariantCulture);
			speed = float.Parse(tabledata[orderid++], CultureInfo.InvariantCulture);
			length = float.Parse(tabledata[orderid++], CultureInfo.InvariantCulture);
			// Kept as text without parsing, so whatever format the table uses passes through
			// unchanged.
			upgradeCost = tabledata[orderid++];
    	}
		public int ID {  get; private set; }
    
		public int level {  get; private set; }
    
		public int type {  get; private set; }
    
		public int maxHp {  get; private set; }
    
		public float recoveryInterval {  get; private set; }
    
		public float width {  get; private set; }
    
		public float speed {  get; private set; }
    
		public float length {  get; private set; }
    
		public string upgradeCost {  get; private set; }
    
    }
}
