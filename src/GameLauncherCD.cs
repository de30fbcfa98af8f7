using UnityEngine;

public class GameLauncherCD : AffectConfigData
{
    public GameLauncherCD()
    {
        // Names GameLauncherAffect, the affect this config drives.
        typeName = "GameLauncherAffect";
    }
}
