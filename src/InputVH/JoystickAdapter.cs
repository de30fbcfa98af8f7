using UnityEngine;

namespace InputVH
{
    /// <summary>
    /// One axis of an on-screen stick as a button. The stick is held while it is pulled out of its
    /// dead zone; it is up on the first frame it is read after being let go. Both axes of a stick
    /// share this, so a pull along either axis holds either adapter.
    /// </summary>
    public abstract class JoystickAdapter : IButton
    {
        protected VariableJoystick joystick;
        private int readFrame = -1;
        private bool held;
        private bool wasHeld;

        public string Name { get; private set; }

        protected JoystickAdapter(VariableJoystick joystick, string name)
        {
            this.joystick = joystick;
            Name = name;
        }

        /// <summary>
        /// Reads the stick once a frame, keeping the previous read to tell a release.
        /// </summary>
        private void Read()
        {
            if (readFrame == Time.frameCount) return;
            readFrame = Time.frameCount;
            wasHeld = held;
            held = joystick.Direction != Vector2.zero;
        }

        public bool IsHeld()
        {
            Read();
            return held;
        }

        public bool IsUp()
        {
            Read();
            return wasHeld && !held;
        }

        public abstract float GetCurrentValue();
    }
}
