using GS2;
using UnityEngine;

/// <summary>
/// The launcher in scene Game: starts the client systems, GS2 and the launcher affect.
/// </summary>
public class GS2GameLauncher : MonoBehaviour
{
    public enum EnumType
    {
        COMMON
    }

    public static GS2GameLauncher Instance;

    /// <summary>Off: rewarded ads are granted at once without showing.</summary>
    public bool isAds = true;
    /// <summary>Records the player's track in a level.</summary>
    public bool isTrack;
    /// <summary>Shows the recorded track in a level.</summary>
    public bool isShowTrack;
    public EnumType type = EnumType.COMMON;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        ClientSysMgr.instance.Init();
        GS2System.SetIsEdit(false);
        GS2System.Initial();
        GameLauncherCD cd = new GameLauncherCD();
        GameLauncherAffect launcher = gameObject.AddComponent<GameLauncherAffect>();
        launcher.InitialAffectCData(cd);
        launcher.Initial(new AffectData { cdName = cd });
    }
}
