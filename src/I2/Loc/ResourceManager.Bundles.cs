/*
 * Declares one method that loads a UnityEngine Object of a given Type by path from a bundle.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace I2.Loc
{
	public interface IResourceManager_Bundles
	{
		Object LoadFromBundle( string path, Type assetType );
	}
}
