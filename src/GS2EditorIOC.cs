/*
 * Looks up a config by pName in ConfigDataManager's cds and copies out its uName, returning false
 * and leaving uName unchanged on a miss.
 */
using GS2;
using UnityEngine;

public class GS2EditorIOC {
    public static bool CDPName2UName(string pName, ref string uName) {
        if (ConfigDataManager.Instance.cds.ContainsKey(pName)) {
            uName = ConfigDataManager.Instance.cds[pName].uName;
            return true;
        }

        return false;
    }
}
