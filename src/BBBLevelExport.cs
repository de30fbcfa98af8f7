/*
 * Exports a level layout. Two seconds after Start, Init gathers the data of each LevelComponent
 * under this object and writes it as JSON under LevelName.
 */
using UnityEngine;
using Newtonsoft.Json;

public class BBBLevelExport : MonoBehaviour
{
	public string LevelName = "defaultTxt";
	// Use this for initialization
	void Start()
	{
		Debug.Log("====EXPORT");
		vp_Timer.In(2, () =>
		{
			Init();
		});
	}
	void Init()
	{
		// Includes this object itself and, by default, skips inactive children.
		var arr = transform.GetComponentsInChildren<LevelComponent>();
		BBBLevelData data = new BBBLevelData();
		data.levelname = LevelName;
		data.units = new BBBUnitData[arr.Length];
		for (int i = 0; i < arr.Length; i++)
		{
			data.units[i] = arr[i].data;
		}

		TxtWriteAndRead.AddTxtTextByFileStream(JsonConvert.SerializeObject(data), LevelName);
	}
}

[System.Serializable]
public class BBBLevelData
{
	public string levelname;
	public BBBUnitData[] units;
}
/// <summary>
/// Per-unit record; the transform fields are hidden from the Inspector but remain public for
/// serialization.
/// </summary>
[System.Serializable]
public class BBBUnitData
{
	//Source:PrefabData
	public LevelComponentType componentType;

	public string Name;

	//Local:TransformData
	[HideInInspector]
	public Vector3 Position;
	[HideInInspector]
	public Vector3 EulerAngles;
	[HideInInspector]
	public Vector3 Scale;


}
