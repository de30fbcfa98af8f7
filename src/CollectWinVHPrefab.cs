/*
 * A ScriptableObject asset that stores a serialized list of WinVHPrefabPath entries.
 */
using System.Collections.Generic;
using UnityEngine;


public class CollectWinVHPrefab : ScriptableObject
{
    public List<WinVHPrefabPath> paths = new List<WinVHPrefabPath>();
}
