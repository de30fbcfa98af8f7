namespace InputVH
{
    /// <summary>
    /// A named input read by the game: held now, let go this frame, and its current value.
    /// </summary>
    public interface IButton
    {
        bool IsHeld();
        bool IsUp();
        float GetCurrentValue();
    }
}
