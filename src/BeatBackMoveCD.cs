/*
 * Knockback config that by default pushes along +x and eases to zero over 0.3 seconds.
 */
using UnityEngine;


public class BeatBackMoveCD : AffectConfigData
{
    public Vector3 speed = Vector3.right;
    public Vector3 endSpeed = Vector3.zero;
    public float time = 0.3f;
    public BeatBackMoveCD()
    {
        typeName = "BeatBackMoveAffect";
    }
}
