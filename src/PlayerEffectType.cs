/// <summary>
/// The effect of a merge-board piece, one per part type of the "Upgrade" table; stored as its number.
/// </summary>
public enum PlayerEffectType
{
    Hp = 1,
    Recover = 2,
    Width = 3,
    Speed = 4,
    Length = 5,
}
