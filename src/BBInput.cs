/*
 * Registers input adapters with InputMgr under JoyKeyNames keys: four keyboard keys at once, and a
 * horizontal and a vertical axis read from one on-screen joystick once its prefab has loaded. Each
 * adapter is stored under its own Name, so game code reads input by name without knowing the
 * source.
 */
using InputVH;
using UnityEngine;

public class BBInput
{
    /// <summary>
    ///     键盘WSAD按键
    /// </summary>
    public static void RegisterKeyBoard()
    {
        // W, S, A and D map to forward, back, left and right.
        InputVH.KeyboardAdapter forwardKey = new KeyboardAdapter(KeyCode.W, JoyKeyNames.ForwardKey);
        InputMgr.SetMap(forwardKey.Name, forwardKey);
        KeyboardAdapter backKey = new KeyboardAdapter(KeyCode.S, JoyKeyNames.BackKey);
        InputMgr.SetMap(backKey.Name, backKey);
        KeyboardAdapter leftKey = new KeyboardAdapter(KeyCode.A, JoyKeyNames.LeftKey);
        InputMgr.SetMap(leftKey.Name, leftKey);
        KeyboardAdapter rightKey = new KeyboardAdapter(KeyCode.D, JoyKeyNames.RightKey);
        InputMgr.SetMap(rightKey.Name, rightKey);
    }

    public static void RegisterPlayerJoy()
    {
        Debug.Log("初始化 角色 按键系统");
        // Runs only after the asynchronous load finishes, so the joystick axes are absent from
        // InputMgr until then.
        System.Action<GameObject> onJoystickLoaded = (prefab) =>
        {
            var go = GameObject.Instantiate(prefab);
            // Passing false keeps the prefab's local layout under the new parent.
            go.transform.SetParent(UI2D.Instance.game3DRoot, false);
            VariableJoystick joystick = go.GetComponent<VariableJoystick>();
            JoystickHorizontalAdapter HorizontalAdapter =
                new JoystickHorizontalAdapter(joystick, JoyKeyNames.HorizontalJoy);
            InputMgr.SetMap(HorizontalAdapter.Name, HorizontalAdapter);
            JoystickVerticalAdapter VerticalAdapter = new JoystickVerticalAdapter(joystick, JoyKeyNames.VerticalJoy);
            InputMgr.SetMap(VerticalAdapter.Name, VerticalAdapter);
        };
        GS2Runner.LoadPrefab("VariableJoystickAss", onJoystickLoaded);
    }
}
