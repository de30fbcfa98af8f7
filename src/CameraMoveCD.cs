/*
 * Config for CameraMoveAffect, with the field of view defaulting to 19.
 */
using UnityEngine;


public class CameraMoveCD : AffectConfigData
{
    public float cameraFov = 19f;
    public CameraMoveCD()
    {
        typeName = "CameraMoveAffect";
    }
}
