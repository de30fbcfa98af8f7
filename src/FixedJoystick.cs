/*
 * A Joystick subclass with no overrides, so it behaves exactly like the base Joystick.
 */
using UnityEngine;

public class FixedJoystick : Joystick
{
}
