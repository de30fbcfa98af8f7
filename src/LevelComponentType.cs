/// <summary>
/// What a unit of a level is; stored as its number in the level JSON.
/// </summary>
public enum LevelComponentType
{
    StartPoint,
    EndPoint,
    Spring,
}
