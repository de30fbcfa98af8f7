namespace GS2
{
    /// <summary>
    /// Events a unit passes on to whatever listens on it.
    /// </summary>
    public enum GS2UnitEventType
    {
        ShooterFire,
    }
}
