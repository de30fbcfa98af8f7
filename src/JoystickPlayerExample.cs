/*
 * On each physics step, maps the joystick's vertical and horizontal axes onto world Z and X and
 * applies a velocity change scaled by speed and the fixed timestep.
 */
using InputVH;
using UnityEngine;
//example
public class JoystickPlayerExample : MonoBehaviour
{
    public float speed;
    public VariableJoystick variableJoystick;
    public Rigidbody rb;

    public void FixedUpdate()
    {
        Vector3 direction = Vector3.forward * variableJoystick.Vertical + Vector3.right * variableJoystick.Horizontal;
        rb.AddForce(direction * speed * Time.fixedDeltaTime, ForceMode.VelocityChange);
    }
}
