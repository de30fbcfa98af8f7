/// <summary>
/// One player property built from a PropertyConfig row.
/// </summary>
public interface IProperty
{
    object Current { get; set; }
    object Min { get; }
    object Max { get; }
    /// <summary>(change, new current)</summary>
    System.Action<object, object> OnChange { get; set; }
    void Change(object count);
}
