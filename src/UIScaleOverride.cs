/*
 * Once the runtime editor exists, applies a single Scale value, 2 by default, to the UI scaler,
 * the handle scale and the scene-gizmo scale.
 */
using UnityEngine;
using Battlehub.RTCommon;
using Battlehub.RTEditor;
using Battlehub.RTHandles;

public class UIScaleOverride : EditorOverride {
    [SerializeField] private float Scale = 2f;

    protected override void OnEditorExist() {

        IOC.Resolve<IRTEAppearance>().UIScaler.scaleFactor = Scale;

        IRuntimeHandlesComponent handles = IOC.Resolve<IRuntimeHandlesComponent>();

        handles.HandleScale       = Scale;
        handles.SceneGizmoScale   = Scale;
    }
}
