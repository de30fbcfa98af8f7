/*
 * AssCollect keeps a live list of the affects of type T on one unit, optionally including its
 * descendants, narrowed to the class named at construction. The constructor subscribes to the
 * unit's add and delete affect events, and ReleaseCollect unsubscribes and drops the unit.
 * InitialICanFireAffect seeds the list from the unit's current affects, after which the events
 * keep it in step and forward changes to AddAffect and DeleteAffect.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Newtonsoft.Json;
using System;
using Sirenix.OdinInspector; 
using GS2;

public class AssCollect<T> where T : AffectBase {
    public List<T> items = new List<T>();
    List<T> tmpTask = new List<T>();
    public Action<T> AddAffect;
    public Action<T> DeleteAffect;
    Type affType;
    Type affectType;

    bool checkDescendant;
    Unit target;

    private AssCollect() { }

    public AssCollect(Unit tar,string affectClassName ,bool checkDescendant) {
        this.checkDescendant = checkDescendant;
        target = tar;
        // checkDescendant picks which pair of events is used, and ReleaseCollect must unsubscribe
        // from that same pair.
        if (checkDescendant) {
            target.AddAffectEventInDescendant += AddNewAffect;
            target.DeleteAffectEventInDescendant += DeleteCanFire;
        } else {
            target.addAffectEvent += AddNewAffect;
            target.delAffectEvent += DeleteCanFire;
        }

        Assembly assembly = Assembly.GetAssembly(this.GetType());
        // The name must be the full name of a type in the assembly holding AssCollect; otherwise
        // affType is null.
        affType = assembly.GetType(affectClassName);
    }
    
    public void ReleaseCollect() {
        items.Clear();
        tmpTask.Clear();
        if (checkDescendant) {
            target.AddAffectEventInDescendant -= AddNewAffect;
            target.DeleteAffectEventInDescendant -= DeleteCanFire;
        } else {
            target.addAffectEvent -= AddNewAffect;
            target.delAffectEvent -= DeleteCanFire;
        }

        target = null;
    }

    void AddNewAffect(AffectBase aff) {
        // An affect is kept only if its runtime type derives from the named class and it can also
        // be cast to T.
        if (affType.IsAssignableFrom(aff.GetType())) {
            T item = aff as T;
            if (item != null) {
                items.Add(item);
                if (AddAffect != null) {
                    AddAffect(item);
                }
            }
        }
    }

    void DeleteCanFire(AffectBase aff) {
        T item = aff as T;
        if (item != null) {
            // Only tracked items are removed and reported, so DeleteAffect never fires for an
            // affect AddNewAffect ignored.
            if (items.Contains(item)) {
                items.Remove(item);
                if (DeleteAffect != null) {
                    DeleteAffect(item);
                }
            }
        }
    }

    public void InitialICanFireAffect() {
        // Rebuilds the list from scratch without firing AddAffect, and uses tmpTask only as a
        // scratch buffer.
        items.Clear();

        if (checkDescendant) {
            target.GetAffect<T>(tmpTask,true);
        } else {
            target.GetAffect<T>(tmpTask, false);
        }
        for (int i = 0; i < tmpTask.Count; i++) {
            T t = tmpTask[i];
            if (affType.IsAssignableFrom(t.GetType())) {
                items.Add(t);
            } 
        }
        tmpTask.Clear();
    }

    
}

public class CollectUnitInRange {
}
