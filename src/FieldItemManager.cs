/*
 * Keeps the items placed on the field as children of this manager and drives their
 * per-physics-step behaviour. DropUnit2Field parents and positions an item and adds a
 * FieldItemModify component. That component subscribes to FixedUpdateField when it starts.
 * FieldManager.FixedUpdate calls FixedUpdateK every physics step, which invokes those subscribers.
 * PickUpUnitFromField reverses the placement through the component's Destory before dropping the
 * item from the list.
 */
using System.Collections.Generic;
using UnityEngine;
using GS2;

public class FieldItemManager : SingletonBehaviour<FieldItemManager> {
    private List<Unit> units = new List<Unit>();
    public System.Action FixedUpdateField;
    /// <summary>
    /// Hands every tracked object back through ReturnGo and then empties the list; it does not
    /// touch the FieldItemModify components or their subscriptions.
    /// </summary>
    public void ClearAll() {
        for (int i = 0; i < units.Count; i++) {
            units[i].ReturnGo();
        }
        units.Clear();
    }
    //把一个道具从背包中放到战斗区域中，组件阻止的状态
    public void DropUnit2Field(GSU unit, Vector3 pos) {
        if (InField(unit)) {
            Debug.LogWarning("物品已经在战场上中了 ，为什么会重复添加到战场中呢？？ 物品名称：" + unit.unitName);
            return;
        }

        // Only Unit instances are tracked. Any other GSU is still parented and gets the component,
        // but InField keeps returning false for it.
        if (unit is Unit) {
            units.Add(unit as Unit);
        }
        unit.transform.SetParent(transform);
        unit.transform.position = pos;
        // World position is set first and only the local height is then forced to 1. So x and z
        // come from pos, while the height is 1 relative to this manager's transform.
        unit.transform.localPosition = new Vector3(unit.transform.localPosition.x, 1, unit.transform.localPosition.z);
        unit.gameObject.AddComponent<FieldItemModify>();
    }

    public void PickUpUnitFromField(Unit unit) {
        if (!InField(unit)) {
            Debug.LogWarning("需要从战场中拿走的东西 ，却没在列表中：" + unit.unitName);
            return;
        }

        // Destory unsubscribes the rotation callback and resets rotation. The component must
        // therefore still be present, which holds for items added through DropUnit2Field.
        unit.GetComponent<FieldItemModify>().Destory();
        units.Remove(unit);
    }

    public void InEditeMode(bool editMode) {

    }


    /// <summary>
    /// Linear scan using Unity's object equality, so the cost grows with the number of placed
    /// items.
    /// </summary>
    public bool InField(GSU unit) {
        for (int i = 0; i < units.Count; i++) {
            if (units[i] == unit) {
                return true;
            }
        }
        return false;
    }

    public void FixedUpdateK() {
        // The delegate is null while nothing is subscribed, so invoking it unchecked would throw.
        if (FixedUpdateField != null) {
            FixedUpdateField();
        }
    }
}
