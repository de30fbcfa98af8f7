using System.Collections.Generic;
using GS2;
using UnityEngine;

/// <summary>
/// The state of one unit (or skill) as the field creates it: its ids, team, config and pose.
/// </summary>
public class UnitState
{
    public int unitID;
    public int teamID;
    public int groupID;
    public int ownerUnitID;
    public BaseConfigData pName;
    public Vector3 pos;
    public Vector3 dir;
}

/// <summary>
/// A change of the field: units to create, skills and affects.
/// </summary>
public class UnitInfo
{
    public List<UnitState> items = new List<UnitState>();
    public List<UnitState> skills = new List<UnitState>();
    public List<AffectData> affs = new List<AffectData>();
}
