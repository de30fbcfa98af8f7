/*
 * A component whose Start and Update methods are both empty.
 */
using UnityEngine;

public class UIGamingItem : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
