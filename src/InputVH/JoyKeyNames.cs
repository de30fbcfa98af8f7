namespace InputVH
{
    /// <summary>
    /// The names the game maps its inputs under.
    /// </summary>
    public static class JoyKeyNames
    {
        public const string ForwardKey = "ForwardKey";
        public const string BackKey = "BackKey";
        public const string LeftKey = "LeftKey";
        public const string RightKey = "RightKey";
        public const string HorizontalJoy = "HorizontalJoy";
        public const string VerticalJoy = "VerticalJoy";
    }
}
