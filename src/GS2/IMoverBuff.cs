namespace GS2
{
    /// <summary>
    /// An affect that changes a mover's speed each step; lower weights apply first.
    /// </summary>
    public interface IMoverBuff
    {
        uint weight { get; set; }
        void UpdateSpeed(IMover mover);
    }
}
