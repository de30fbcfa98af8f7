/*
 * Keyboard test setup for movement: it resets the InputMgr mapping table, then registers four
 * KeyboardAdapter instances under their own Name, binding W, S, L and R to the forward, back, left
 * and right joystick key names.
 */
using InputVH;
using UnityEngine;
// /******1**************** 测试代码 键盘 移动相关 ****** start***************/

public class DemoInputMgr   {
     public static void InitialInputManager()
     {
         InputMgr.Clear();

        KeyboardAdapter foward = new KeyboardAdapter(KeyCode.W, JoyKeyNames.ForwardKey);
        InputMgr.SetMap(foward.Name, foward);

        KeyboardAdapter back = new KeyboardAdapter(KeyCode.S, JoyKeyNames.BackKey);
        InputMgr.SetMap(back.Name, back);

        KeyboardAdapter left = new KeyboardAdapter(KeyCode.L, JoyKeyNames.LeftKey);
        InputMgr.SetMap(left.Name, left);

        KeyboardAdapter right = new KeyboardAdapter(KeyCode.R, JoyKeyNames.RightKey);
        InputMgr.SetMap(right.Name, right);
     }
}
