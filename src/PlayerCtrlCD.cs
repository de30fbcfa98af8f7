/*
 * Config data read by PlayerCtrlAffect.InitialAffectCData; the constructor sets its typeName to
 * "PlayerCtrlAffect".
 */
using UnityEngine;

public class PlayerCtrlCD : AffectConfigData
{
    public float playerY;

    public PlayerCtrlCD()
    {
        typeName = "PlayerCtrlAffect";
    }
}
