/*
 * Marks an item as placed on the field. On Start it lifts the item to world height 1 and
 * subscribes to FieldItemManager's per-physics-step delegate, so the item spins 2 degrees per step
 * about its local up axis. Destory undoes both.
 */
using UnityEngine;

public class FieldItemModify : MonoBehaviour {

    private void Start () {
        SetPostion();
        SingletonBehaviour<FieldItemManager>.Instance.FixedUpdateField += FixedUpdateMovement;
    }

    public void Destory() {
        SingletonBehaviour<FieldItemManager>.Instance.FixedUpdateField -= FixedUpdateMovement;
        transform.rotation = Quaternion.identity;
        // Destroys only this component; the item's GameObject stays alive.
        Destroy(this);
    }

    private void SetPostion() {
        // Start runs after DropUnit2Field's local height 1, so this world height 1 is the value
        // that remains.
        transform.position = new Vector3(transform.position.x, 1, transform.position.z);
    }
    private void FixedUpdateMovement() {
        transform.Rotate(Vector3.up, 2f);
    }
}
