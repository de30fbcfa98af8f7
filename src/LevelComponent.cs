/*
 * Copies the object's world position, Euler angles and local scale into its BBBUnitData at start.
 */
using UnityEngine;

public class LevelComponent : MonoBehaviour {

    public BBBUnitData data;

    void Start()
    {
        data.Position = this.transform.position;
        data.EulerAngles = this.transform.eulerAngles;
        data.Scale = this.transform.localScale;
    }

    void Update()
    {

    }
}
