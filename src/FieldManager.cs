/*
 * Registry and message handler for field objects. It keeps GSU objects and Unit objects in two
 * separate lists, each kept unique by unitID. CreateItem takes a pooled GameObject by config type
 * name and stamps it with the server's unit state. ResponseItemChange creates or reuses every item
 * in a message and handles skill and affect entries only once all items exist. HandleAffectMsg
 * builds an affect on its owner Unit, and the remaining methods offer spatial searches and
 * team-relation rules.
 */
using GS2;
using System.Collections.Generic;
using UnityEngine;
using System;

public class FieldManager : SingletonBehaviour<FieldManager>{

    /// <summary>
    /// gsus and units are filled independently. Adding to one never adds to the other, and all
    /// lookups are linear scans by unitID.
    /// </summary>
    public List<GSU> gsus = new List<GSU>();
    public List<Unit> units = new List<Unit>();


    void FixedUpdate() {
        // Drives the field items' rotation once per physics step.
        SingletonBehaviour<FieldItemManager>.Instance.FixedUpdateK();
    }
    #region GSU MGR
    public void AddGSU(GSU gsu) {
        // A duplicate unitID is rejected with a warning, and the entry registered first is kept.
        for (int i = 0; i < gsus.Count; i++) {
            if (gsu.unitID == gsus[i].unitID) {
                Debug.LogWarning( "创建新物体失败 ，Unit Id 发生一致的情况了" +  gsu.unitID);
                return;
            }
        }
        gsus.Add(gsu);
    }

    public void RemoveGSU(GSU gsu) {
        gsus.Remove(gsu);
    }

    public GSU GetGSU(int unitID) {
        for (int i = 0; i < gsus.Count; i++) {
            if (unitID == gsus[i].unitID) {

                return gsus[i];
            }
        }
        return null;
    }
    #endregion

    /// <summary>
    /// Matches the exact runtime type, so subclasses of type are not collected. coll is cleared
    /// first so the caller can reuse one list.
    /// </summary>
    public void CollectNestGSU(Type type ,List<GSU> coll) {
        coll.Clear(); 
        for (int i = 0; i < gsus.Count; i++) {
            if (gsus[i].GetType() == type) {
                coll.Add(gsus[i]);
            }
        }

    }
    public void ClearGSU() {
        // Walks backwards so indexes stay valid if ReturnGo removes the entry from gsus. Clear
        // then empties the list either way.
        for (int i = gsus.Count - 1; i >=0; i--) {
            Debug.LogWarning("清理 gsus " + gsus[i].unitID );
            gsus[i].ReturnGo();
        }
        gsus.Clear();
    }
    public void ReturnGoAllOtherItem() {
        for (int i = gsus.Count - 1; i >= 0; i--) {
            // Keeps entries whose groupID equals the local player's unit ID, plus unitID 1000. The
            // others are returned but stay in the list.
            if (gsus[i].groupID != SingleBase<GlobalInfo>.Instance.MySelfUnitID && gsus[i].unitID !=1000) {
                gsus[i].ReturnGo();
            }
        }
    }

    public int FindGroupID(int unitID) {
        GSU gsu = SingletonBehaviour<FieldManager>.Instance.GetGSU(unitID);
        int groupID =0;
        // Returns 0 when no GSU has this unitID, which cannot be told apart from a real groupID of
        // 0.
        if (gsu != null) { groupID = gsu.groupID; }
        return groupID;
    }
    #region Unit MGR
    public void AddUnit(Unit unit) {
        for (int i = 0; i < units.Count; i++) {
            if (unit.unitID == units[i].unitID) {
                Debug.LogWarning("创建新物体失败 ，Unit Id 发生一致的情况了" + unit.unitID); 
                return;
            }
        }
        units.Add(unit);
    }

    public void RemoveUnit(Unit unit) {
        units.Remove(unit);
    }
    #endregion


    //根据info创建单位。
    public void CreateItem(UnitState state, BaseConfigData bData, Action<GSU> callback) {
        // When the config belongs to the local player's name, this unitID is recorded as the
        // player's own before the asynchronous creation begins.
        if (bData.pName.Equals(SingleBase<GlobalInfo>.Instance.MyselfName)) {
            SingleBase<GlobalInfo>.Instance.SetMySelfUnitID(state.unitID); 
        }

        Action<GameObject> CreateBack = (go) => {
            // A null object means the pool could not load this type. The caller's callback is then
            // never invoked, so ResponseItemChange's counter does not reach zero.
            if (go == null) {
                Debug.LogError("不能处理的 item 类型" + bData.typeName);
                return;
            }
            go.transform.position = state.pos;
            // state.dir is used as Euler angles in degrees.
            go.transform.rotation = Quaternion.Euler(state.dir);
            
            GSU gsu = go.GetComponent<GSU>();
            gsu.unitID = state.unitID;
            gsu.teamID = state.teamID;
            gsu.groupID = state.groupID;

            gsu.InitialConfigData(bData);
            gsu.name = bData.GetUName();
            // CreateItem does not register the object with AddGSU or AddUnit itself.
            callback(gsu);
        };
        ItemPoolManager.Instance.GetItem(bData.typeName, CreateBack);
    }

    public Unit GetUnit(int id) {
        for (int i = 0; i < units.Count; i++) {
            if (units[i].unitID == id) {
                return units[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first registered unit carrying a component of type T, or null.
    /// </summary>
    public Unit GetUnitWithComponent<T>() {
        for (int i = 0; i < units.Count; i++) {
            if (units[i].GetComponent<T>()!=null) {
                return units[i];
            }
        }
        return null;
    }


    #region 客户端请求 物体改变
    public void RequiestItemChange(List<UnitState> items) {
        UnitInfo endRequiest = new UnitInfo();
        for (int i = 0; i < items.Count; i++) {
            endRequiest.items.Add(items[i]);
        }


    }
    #endregion
    #region 服务器通知变化
    /// <summary>
    /// Skill and affect messages are handled once, after the last item exists (at once when the
    /// message has no items).
    /// </summary>
    public void ResponseItemChange(UnitInfo msg, Action<GSU> createComplete) {
        // Counts down one per item. With 3 items, the third callback takes waiting from 1 to 0 and
        // runs skills and affects before that item's createComplete. So createComplete sees a
        // world where every item already exists.
        int waiting = msg.items.Count;
        Action<GSU> callBack = (gsu) => {
            if (--waiting == 0) {
                _ResponseSkillMsg(msg);
                _ResponseAffMsg(msg);
            }
            createComplete(gsu); 
        };

        _ResponseItemMsg(msg, callBack);
        // With no items the callback never runs, so skills and affects are handled here directly.
        if (msg.items.Count == 0) {
            _ResponseSkillMsg(msg);
            _ResponseAffMsg(msg);
        }
    }

    void _ResponseItemMsg(UnitInfo msg ,Action<GSU> createComplete) {
        for (int i = 0; i < msg.items.Count; i++) {
            UnitState state = msg.items[i];
            // An already registered GSU completes synchronously; a new one completes whenever the
            // pool delivers it.
            GSU gsu = GetGSU(state.unitID);
            //加入物体的创建逻辑，和后续
            if (gsu == null) {
                CreateItem(state, state.pName, createComplete);
            } else {
                createComplete(gsu);
            }


        }
    }

    void _ResponseSkillMsg(UnitInfo msg) {
        for (int i = 0; i < msg.skills.Count; i++) {
            UnitState state = msg.skills[i];
            Debug.Log("<color=green>处理  技能改变：</color>" + state.pName.pName);
            // Only checks that each skill's owner unitID resolves to a registered Unit and logs an
            // error if it does not.
            if (GetUnit(state.ownerUnitID) == null) {
                Debug.LogError(" 技能的 附着体还没有，不能操作技能额");
            }
        }
    }
    void _ResponseAffMsg(UnitInfo msg) {
        for (int i = 0; i < msg.affs.Count; i++) {
            FieldManager.HandleAffectMsg(  msg.affs[i]);
        }

    }

    /// <summary>
    /// Static scratch fields shared by every HandleAffectMsg call; they are reset at the start of
    /// each call.
    /// </summary>
    static BaseConfigData tmpHandleCD; 
#endregion
    public static AffectBase HandleAffectMsg(AffectData msg) {
        //添加配置数据
        AffectBase aff = null;
        aff = SingletonBehaviour<AffectManager>.Instance.GetAffect(msg.affectID);

        tmpHanldeMsgCD = null;
        tmpHandleCD = null;

        tmpHandleCD = msg.cdName;
        // The is test is also false for null, so a missing cdName logs and returns null.
        if (!(tmpHandleCD is AffectConfigData)) {
            Debug.LogError("指定 affct 找不到配置数据：" + msg.cdName);
            return null;
        }
        tmpHanldeMsgCD = tmpHandleCD as AffectConfigData;

        //添加配置数据完成

        
        Unit attachUnit = SingletonBehaviour<FieldManager>.Instance.GetUnit(msg.ownerUnitID);
        if (attachUnit == null) {
            Debug.LogError("行为分配 affect 找不到 附着对象" + msg.lancherID);
            return null;
        }
        // A fresh affect is created from the config type name. HandleAffect may return a different
        // instance or null, and the event is raised only for a non-null result that has
        // subscribers.
        aff = AffectManager.CreateAffect(attachUnit, tmpHanldeMsgCD.typeName);
        if (aff != null) {
            aff = aff.HandleAffect(attachUnit, msg);
            if (aff != null && BattleEventCenter.OnNewOrUpdateAffectEvent != null) {
                BattleEventCenter.OnNewOrUpdateAffectEvent(aff);
            }

        } else {
            Debug.LogError("无法指定类型的 affect " + tmpHanldeMsgCD.typeName);
        }
        return aff;
    }

    public void ClearUnit() {
        // Only empties the list, unlike ClearGSU, which also calls ReturnGo on each entry.
        units.Clear();
    }

    public void ReturnGoUnit(Unit unit) {

        // The unit is unequipped from its owner before its object is returned, so the owner stops
        // referring to it.
        if (unit.owner != null) {
            unit.owner.UnequipUnit(unit);
        }

        unit.ReturnGo();
      
    }

    #region 常用的特殊方法
    static AffectConfigData tmpHanldeMsgCD;
    public delegate bool BoolCallBack(GSU gsu);

    public void FindUnitByCircle(Vector3 pos, float radius, BoolCallBack CanCollect, List<GSU> res) {
        // Distances are measured on the XZ plane from the object's edge. A circle unit at (3,5,4)
        // with size radius 1, searched from the origin with radius 4.5, gives 5 - 1 = 4 < 4.5 and
        // is collected. Only Units with a non-null ActorSize that pass CanCollect are added (a
        // null CanCollect accepts all), and res is appended to without being cleared.
        pos = new Vector3(pos.x, 0, pos.z);
        for (int i = 0; i < gsus.Count; i++) {
            if (gsus[i] is Unit) {
                ActorSize size = gsus[i].GetActorSize();
                if (CanCollect == null || CanCollect(gsus[i])) {
                    if (size != null) {
                        if (size.isCircle) {
                            Vector3 pos1 = gsus[i].transform.position;
                            pos1 = new Vector3(pos1.x, 0, pos1.z); 
                            if ((pos1 - pos).magnitude - size.radius < radius) {
                                res.Add(gsus[i]);
                            }
                        } else {
                            if (!size.isCircle) {
                                Vector3 pos1 = gsus[i].transform.position;
                                pos1 = new Vector3(pos1.x, 0, pos1.z);
                                if ((pos1 - pos).magnitude - size.boxRadius() < radius) {
                                    res.Add(gsus[i]);
                                }
                            } else {
                                Debug.LogError("不会有这种状况发生。。。。");
                            }
                        }
                    }
                }
            }
        }
    }
    //找到离目标最近的一个物体
    public GSU FindUnitNearest<T, K>(Vector3 pos, int selfTeamID) {
        GSU nearestU = null;
        // Only objects within 5000 world units in full 3D distance can be picked. Because only d
        // greater than the best is skipped, a later object at an equal distance replaces an
        // earlier one.
        float nearstD = 5000;
        float d = 0;
        for (int i = 0; i < gsus.Count; i++) {
            d = (gsus[i].transform.position - pos).magnitude;
            if (d > nearstD) {
                continue;
            }

            //team 的 筛选
            if (!IsEnemy( gsus[i].teamID, selfTeamID)) {
                continue;
            }

            // Accepts objects of either type argument; nearstD shrinks only when such a match is
            // taken.
            if (gsus[i] is T || gsus[i] is K) {
                nearstD = d;
                nearestU = gsus[i];
            }
        }
        return nearestU;
    }

    public void CollectAllUnitByAff(Type type, List<AffectBase> affects) {
        for (int i = 0; i < units.Count; i++) {
            // Each unit appends its matching affects to the shared list, which is not cleared
            // first.
            units[i].GetAffet(type, affects);
        }
    }

    //是否 可以攻击的 函数要定义好
    public static bool CanAttack(int teamID1, int teamID2) {
        // Same team, either side being 200, or both sides in 101 to 999 gives false. So
        // CanAttack(100, 150) is true, while IsEnemy(100, 150) is false.
        if (teamID1 == teamID2) {
            return false;
        }

        if (teamID1 == 200 || teamID2 == 200) {
            return false;
        }

        if (teamID1 > 100 && teamID1 < 1000 && teamID2 > 100 && teamID2 < 1000) {
            return false;
        }
        return true;
    }

    public static bool IsEnemy(int teamID1, int teamID2) {
        if (teamID1 == teamID2) {
            return false;
        }

        if (teamID1 == 200 || teamID2 == 200) {
            return false;
        }

        // Unlike CanAttack, 100 on either side also rules out enmity.
        if (teamID1 == 100 || teamID2 == 100) {
            return false;
        }

        if (teamID1 > 100 && teamID1 < 1000 && teamID2 > 100 && teamID2 < 1000) {
            return false;
        }
        return true;
    }
#endregion 
}
