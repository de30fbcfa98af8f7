/// <summary>
/// When a shooter fires: Allways keeps firing for as long as it is on.
/// </summary>
public enum FireTypeGS2
{
    Allways,
}
