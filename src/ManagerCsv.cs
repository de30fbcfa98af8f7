/// <summary>
/// Base of the CSV table loaders. Init reads the table once; the first skipNumber rows that are not
/// comments are its header and are skipped.
/// </summary>
public class ManagerCsv
{
    protected bool inited;
    protected int skipNumber = 1;

    public virtual void Init(byte[] file, string source_encoding)
    {
    }
}
