/*
 * A debug IMGUI panel with two buttons, each sending a fixed tip text at a fixed position through
 * TipCCSystem.
 */
using UnityEngine;

public class TipCCTest : MonoBehaviour {
    private void OnGUI()
    {
        if (GUILayout.Button("添加一个默认的 Vhk"))
        {
            TipCCSystem.Instance.AddMsg(new Vector3(100,100,0), "这是一个默认的 item");

        }
        if (GUILayout.Button("第二个tip"))
        {
            TipCCSystem.Instance.AddMsg(new Vector3(0,0,0), "第二个tip" );
        }
    }
}
