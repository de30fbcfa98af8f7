/*
 * An ISystem implementation whose Start and Destroy are both empty.
 */
using UnityEngine;

public class PropertyBarSystem : ISystem
{
    public void Destroy()
    {

    }

    public void Start()
    {

    }

}
