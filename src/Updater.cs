using System;
using UnityEngine;

/// <summary>
/// Raises onUpdate and onFixedUpdate each frame with the frame's time step, for objects that are
/// not behaviours or that subscribe for a while.
/// </summary>
public class Updater : SingletonBehaviour<Updater>
{
    public Action<float> onUpdate;
    public Action<float> onFixedUpdate;

    void Update()
    {
        if (onUpdate != null)
        {
            onUpdate(Time.deltaTime);
        }
    }

    void FixedUpdate()
    {
        if (onFixedUpdate != null)
        {
            onFixedUpdate(Time.fixedDeltaTime);
        }
    }
}
