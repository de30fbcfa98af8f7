using System;
using UnityEngine;

namespace GS2
{
    /// <summary>
    /// The entry to the unit framework: loads the config data and the pools, creates units from
    /// config data and hands affect messages to the field.
    /// </summary>
    public static class GS2System
    {
        static bool isEdit;
        static bool isInitial;

        public static void SetIsEdit(bool edit)
        {
            isEdit = edit;
        }

        public static bool IsEdit()
        {
            return isEdit;
        }

        public static bool IsInitial()
        {
            return isInitial;
        }

        public static void Initial()
        {
            SingleBase<ConfigDataManager>.Instance.LoadAllConfigData();
            ItemPoolManager.LoadedPoolManager();
            isInitial = true;
        }

        /// <summary>
        /// Creates a unit of the config on the given team with a new id (its own group), under
        /// parent when one is given; callBack gets its object once the pool hands it out.
        /// </summary>
        public static void CreateUnit(Transform parent, BaseConfigData cd, int teamID, Action<GameObject> callBack)
        {
            int unitID = SingleBase<OnlyIDSystem>.Instance.GetMaxID();
            UnitState state = new UnitState { unitID = unitID, teamID = teamID, groupID = unitID, pName = cd };
            SingletonBehaviour<FieldManager>.Instance.CreateItem(state, cd, (gsu) => {
                if (parent != null)
                {
                    gsu.transform.SetParent(parent, false);
                }
                callBack(gsu.gameObject);
            });
        }

        public static AffectBase HandleAffect(AffectData msg)
        {
            return FieldManager.HandleAffectMsg(msg);
        }
    }
}
