/*
 * Singleton that forwards unit creation from a UnitConfigData, with its callback, to
 * GS2System.CreateUnit.
 */
using UnityEngine;
using GS2;
using System;

public class SceneEditorMgr : SingletonBehaviour<SceneEditorMgr> {
    public void CreateUnit(UnitConfigData unitCD, Action<GameObject> callBack) {
        GS2System.CreateUnit(null, unitCD, 1, callBack);
    }
}
