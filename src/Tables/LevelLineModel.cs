namespace Tables
{
	public class LevelLineModel : BaseModel
    {
    	public override void initModel(string[] tabledata)
        {
    		int orderid = 1;
			points = tabledata[orderid++];
    	}
		/// <summary>
		/// The wait of each line of the level, in seconds, "-"-separated.
		/// </summary>
		public string points {  get; private set; }
    
    }
}
