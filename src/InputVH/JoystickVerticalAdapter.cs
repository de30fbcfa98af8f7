namespace InputVH
{
    /// <summary>
    /// The stick's vertical axis, -1 (down) to 1 (up).
    /// </summary>
    public class JoystickVerticalAdapter : JoystickAdapter
    {
        public JoystickVerticalAdapter(VariableJoystick joystick, string name) : base(joystick, name)
        {
        }

        public override float GetCurrentValue()
        {
            return joystick.Vertical;
        }
    }
}
