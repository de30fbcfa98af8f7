/*
 * Records a path by sampling this object's world position and its grandparent's Euler angles into
 * a list every so often. The list is cleared whenever the component is enabled. SaveTrack writes
 * the list as JSON to a file named after the launcher type and the current level.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
//怎样记录以前的位置并且在以后重复执行
public class TrackRecord : MonoBehaviour
{
    private List<TrackData> dataList = new List<TrackData>();
    private float interval = 0.1f;
    private Transform PlayerTrans;
    private float useTime = 0;

    void Start()
    {
        // The object must sit two levels below the transform whose rotation is recorded.
        PlayerTrans = transform.parent.parent;
    }

    void Update()
    {
    }

    private void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime is the fixed step. A sample is taken once the sum
        // passes 0.1 s, and any leftover time is dropped when useTime resets to 0.
        useTime += Time.deltaTime;
        if (useTime > interval)
        {
            PlayerTrans = transform.parent.parent;
            useTime = 0;
            var td = new TrackData();
            td.Position = transform.position;
            td.EulerAngles = PlayerTrans.eulerAngles;
            dataList.Add(td);
        }
    }

    public void SaveTrack()
    {
        var strData = JsonConvert.SerializeObject(dataList);
        string path = "";
        if (GS2GameLauncher.Instance.type == GS2GameLauncher.EnumType.COMMON)
        {
            path = "CommonTrack";
        }
        else
        {
            path = "BestTrack";
        }
        // In COMMON mode, chapter 2 with order id 5 writes CommonTrack2-5.
        TxtWriteAndRead.AddTxtTextByFileStream(strData,
            path + LevelDataMgr.instance.GetCurentLevelCsvData().Chapter + "-" +
            LevelDataMgr.instance.GetCurentLevelCsvData().OrderId);
        Debug.LogError("录制影子成功");
        Debug.LogError(path + LevelDataMgr.instance.GetCurentLevelCsvData().Chapter + "-" +
                       LevelDataMgr.instance.GetCurentLevelCsvData().OrderId);
    }

    private void OnEnable()
    {
        ResetList();
    }

    /// <summary>
    /// Clears the list and then replaces it with a new empty one.
    /// </summary>
    public void ResetList()
    {
        if (dataList != null)
            dataList.Clear();
        dataList = new List<TrackData>();
    }

    private void OnDisable()
    {
    }
}
