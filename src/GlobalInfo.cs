/// <summary>
/// Who the local player is: the config name of its unit, that unit's id once created, and its
/// player index (the base of the ids it hands out).
/// </summary>
public class GlobalInfo : SingleBase<GlobalInfo>
{
    public int MySelfUnitID;
    public string MyselfName = "39ceca75-8f40-4511-80c4-f79047d26e4e";
    public int MyselfPlayerIndex;

    public void SetMySelfUnitID(int unitID)
    {
        MySelfUnitID = unitID;
    }
}
