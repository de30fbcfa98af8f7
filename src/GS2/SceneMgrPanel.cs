/*
 * Editor panel that saves and loads a scene layout. Saving first stores all config data, then
 * turns every unit on the field into its config, position and rotation. That list is serialized as
 * JSON and written to ProjectXML under SaveKey. Loading reads that JSON back and asks GS2System to
 * create each unit, placing it in a callback. Play switches to the "Game" scene.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
namespace GS2 {
    public class SceneData {
        public string scenePName;
        public string sceneUName;
        public List<UnitInScene> ucds=new List<UnitInScene>();
    }
    public class UnitInScene {
        public UnitConfigData unit;
        public Vector3 pos;
        public Vector3 rot;
    }
    public class SceneMgrPanel : MonoBehaviour
    {
        public InputField input;

        public Button SaveBtn;

        public Button LoadBtn;
        public Button PlayBtn;




        public static string CurSceneName
        {
            get
            {
                return "No1Scene";
            }
        }
        public static string SceneFileExt
        {
            get
            {
                return "scene";
            }
        }

        /// <summary>
        /// Resolves to the persistent data folder plus "/No1Scene.scene".
        /// </summary>
        public static string SceneFileFullPath {
            get
            {
                // json 名称
                return Application.persistentDataPath+ "/" + CurSceneName + "." + SceneFileExt;
            }
        }

        /// <summary>
        /// SaveBtn, LoadBtn and PlayBtn must be assigned in the inspector. Otherwise AddListener
        /// throws here.
        /// </summary>
        void Awake()
        {

            SaveBtn.onClick.AddListener(OnSaveBtn);
            LoadBtn.onClick.AddListener(OnLoadBtn);
            PlayBtn.onClick.AddListener(OnPlayBtn);

        }
        void OnSaveBtn()
        {
            SaveSceneData();
        }
        void OnLoadBtn()
        {

            LoadSceneData();
        }

        public static void SaveSceneData()
        {
            // singgle 就是相当于 单例
            SingleBase<ConfigDataManager>.Instance.SaveAllConfigData();
            string json = JsonConvert.SerializeObject(CreateSceneData(), Settings);

            // 所有临时数据，我都先存到 xml 里面
            ProjectXML.Instance.Write(SaveKey, json);

        }
        /// <summary>
        /// Kept equal by hand to "Scene_" plus CurSceneName. Save and load both use this key.
        /// </summary>
        public const string SaveKey = "Scene_No1Scene";
        static SceneData CreateSceneData()
        {
            // scenePName takes a fresh value from OnlyIDSystem on every save.
            return new SceneData { scenePName=SingleBase<OnlyIDSystem>.Instance.GetMaxID().ToString(),sceneUName=GS2Runner.SceneName,ucds=CollectCDS()};
        }

        /// <summary>
        /// A unit whose baseConfigData is not a UnitConfigData is logged but still saved, with a
        /// null unit field.
        /// </summary>
        static List<UnitInScene> CollectCDS()
        {
            List<UnitInScene> list = new List<UnitInScene>();
            for (int i = 0; i < SingletonBehaviour<FieldManager>.Instance.units.Count; i++)
            {
                UnitConfigData cd = SingletonBehaviour<FieldManager>.Instance.units[i].baseConfigData as UnitConfigData;
                if (cd == null) {
                    Debug.LogWarning("ucd  不可能是 null");
                }
                UnitInScene unitInScene = new UnitInScene();
                unitInScene.unit = cd;
                unitInScene.pos = SingletonBehaviour<FieldManager>.Instance.units[i].transform.position;
                unitInScene.rot = SingletonBehaviour<FieldManager>.Instance.units[i].transform.rotation.eulerAngles;
                list.Add(unitInScene);
            }
            return list;
        }

        /// <summary>
        /// TypeNameHandling.All writes type names into the JSON, so subclasses of UnitConfigData
        /// come back as their own types on load.
        /// </summary>
        static JsonSerializerSettings Settings =new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All};
        public static void LoadSceneData()
        {
            // 所有临时数据，我都先存到 xml 里面
            string json;
            ProjectXML.Instance.Read(SaveKey, out json);
            Debug.Log("读取的  json 内容" + json);
            // An empty or missing save is logged as an error, and nothing is created.
            if (string.IsNullOrEmpty(json))
            {
                Debug.LogError("游戏场景没有数据？ ");
                return;
            }

            var sceneData = JsonConvert.DeserializeObject<SceneData>(json, Settings);
            CreateUnitBySceneData(sceneData);
        }
        public static void CreateUnitBySceneData(SceneData data) {
            for (int i = 0; i < data.ucds.Count; i++)
            {
                // temp is declared inside the loop, so each callback captures its own entry and
                // places its own unit.
                var temp = data.ucds[i];
                Action<GameObject> callBack = (go) => { go.transform.position = temp.pos; go.transform.rotation=Quaternion.Euler(temp.rot); };
                GS2System.CreateUnit(null, temp.unit, 1, callBack);
            }
        }
        /// <summary>
        /// "Game" must be in the build's scene list for LoadScene to find it.
        /// </summary>
        public static void OnPlayBtn()
        {
            SceneManager.LoadScene("Game");
        }

    }
}
