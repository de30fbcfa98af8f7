/*
 * Shares editor-wide static hooks: a config-selection callback and the latest awakened instance
 * with its free pivot.
 */
using System;
using UnityEngine;

public class GS2EditorEventCenter : MonoBehaviour {
    public static Action<BaseConfigData>  GameCDSelectCD;
    public static GS2EditorEventCenter    Instance;

    public Transform         freePivot;

    void Awake() {
        Instance = this;
    }
}
