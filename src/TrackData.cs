/*
 * One recorded sample: a position and Euler angles.
 */
using UnityEngine;

public class TrackData
{
    public Vector3 Position;
    public Vector3 EulerAngles;
}
