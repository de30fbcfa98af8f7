using System.Collections.Generic;
using GS2;
using UnityEngine;

/// <summary>
/// The answer to a skill use: the skill, where it lands, and the affects it makes.
/// </summary>
public class response_150102
{
    public long skillID;
    public Vector3 pos;
    public List<AffectData> affect = new List<AffectData>();
}
