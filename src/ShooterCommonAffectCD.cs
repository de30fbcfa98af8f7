using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Config of a shooter: it fires bulletNum units of bulletUnit from offsetPos (relative to its
/// unit), one along each branch angle (degrees about Z from the unit's rotation), as fireType says.
/// </summary>
public class ShooterCommonAffectCD : AffectConfigData
{
    public UnitConfigData bulletUnit;
    public int bulletNum;
    public List<float> branchs = new List<float>();
    public FireTypeGS2 fireType;
    public Vector3 offsetPos;

    public ShooterCommonAffectCD()
    {
        typeName = "ShooterCommonAffect";
    }
}
