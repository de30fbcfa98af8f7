/*
 * On Start, puts GS2System into edit mode before initialising it, then instantiates and activates
 * the GS2Editor prefab from Resources.
 */
using GS2;
using UnityEngine;

public class StartGS2Editor : MonoBehaviour {
    private GameObject runtimeGo;

    // Use this for initialization
    void Start() {
        GS2System.SetIsEdit(true);
        GS2System.Initial();
        InitialEditor();
    }

    void InitialEditor() {
        GameObject editor = Resources.Load<GameObject>("GS2Editor");
        runtimeGo = GameObject.Instantiate(editor);
        runtimeGo.SetActive(true);
    }
}
