/// <summary>
/// Window names; the WinVHPrefabInfo asset holds a prefab path for each.
/// </summary>
public enum WinVHName
{
    Other,
    MainUI,
    ShopUI,
    BattleUI,
}
