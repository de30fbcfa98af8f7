/*
 * Maps one table row's cells onto an id and a rate.
 */
using System.Globalization;

namespace Tables
{
	public class rateModel : BaseModel
    {
    	public override void initModel(string[] tabledata)
        {
    		// Cells 1 and 2 are read and cell 0 is skipped; the rate uses invariant culture, so
    		// "0.25" gives 0.25f.
    		int orderid = 1;
			id = int.Parse(tabledata[orderid++]);
			rate = float.Parse(tabledata[orderid++], CultureInfo.InvariantCulture);
    	}
		public int id {  get; private set; }
    
		public float rate {  get; private set; }
    
    }
}
