/*
 * Base for table row models, which fill their properties from a row's cells.
 */
namespace Tables
{
	public class BaseModel
    {
    	public virtual void initModel(string[] data)
        {
    	
    	}
    }
}
