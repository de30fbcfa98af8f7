namespace InputVH
{
    /// <summary>
    /// The stick's horizontal axis, -1 (left) to 1 (right).
    /// </summary>
    public class JoystickHorizontalAdapter : JoystickAdapter
    {
        public JoystickHorizontalAdapter(VariableJoystick joystick, string name) : base(joystick, name)
        {
        }

        public override float GetCurrentValue()
        {
            return joystick.Horizontal;
        }
    }
}
