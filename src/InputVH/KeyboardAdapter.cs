using UnityEngine;

namespace InputVH
{
    /// <summary>
    /// A keyboard key as a button: held while down, up on the frame it is let go, value 1 while held.
    /// </summary>
    public class KeyboardAdapter : IButton
    {
        private KeyCode key;

        public string Name { get; private set; }

        public KeyboardAdapter(KeyCode key, string name)
        {
            this.key = key;
            Name = name;
        }

        public bool IsHeld()
        {
            return Input.GetKey(key);
        }

        public bool IsUp()
        {
            return Input.GetKeyUp(key);
        }

        public float GetCurrentValue()
        {
            return Input.GetKey(key) ? 1 : 0;
        }
    }
}
