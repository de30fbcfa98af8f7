using System.Collections.Generic;
using UnityEngine;

namespace GS2
{
    /// <summary>
    /// An affect message: which affect (affectID) of which config lands on which unit, who launched
    /// it, and its parameters.
    /// </summary>
    public class AffectData
    {
        public long affectID;
        public int ownerUnitID;
        public int lancherID;
        public long level;
        public BaseConfigData cdName;
        public AffectTimes affectTimes;
        public Vector3 pos;
        public Vector3 dir;
        public List<float> nums = new List<float>();
        public List<string> strs = new List<string>();
    }
}
