/*
 * Static helpers for asset paths and loading. Prefabs, typed resources and text go through
 * AssetBundleFramework.SimpleLoader, pooled objects through ItemPoolManager, and translations
 * through I2 Localization. The same paths serve to copy the model folders named by unit configs
 * from the AssetLib folder into the Resources copy, or to delete that copy. The singleton instance
 * is needed only to run the coroutine behind delayed loading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GS2Runner : SingletonBehaviour<GS2Runner> {
    public const string BulletPath = "GS2Bullet";
    public const string ParticlePath = "GS2Particle";
    public const string AssetLib = "AssetLib";
    public static string SceneName = "No1Scene";

    private Camera _mainCamera;

    public Camera MainCamera {
        get {
            if (_mainCamera == null) {
                // Re-queries Camera.main whenever the cached camera is null or has been destroyed.
                _mainCamera = Camera.main;
            }
            return _mainCamera;
        }
    }

    public static string GetAssetLibPath() {
        // Relative library path. LoadPrefab("Orc") loads "AssetLib/Orc/Orc.prefab", so each prefab
        // sits in a folder of its own name.
        return AssetLib + "/";
    }

    public static string GetAssetLibFullPath() {
        return GetAssetLibResources();
    }

    public static string GetAssetLibEditor() {
        return Application.dataPath + "/" + AssetLib + "/";
    }

    public static string GetAssetLibResources() {
        return Application.dataPath + "/GameFramework/Resources/" + AssetLib + "/";
    }

    public static void LoadPrefab(string name, Action<GameObject> callback) {
        string libPath = GetAssetLibPath();
        GameObject prefab = AssetBundleFramework.SimpleLoader.Load<GameObject>(libPath + name + "/" + name + ".prefab");
        // The callback runs synchronously, before LoadPrefab returns, with whatever the loader
        // returned. CreatePool relies on a null here to detect a failed load.
        callback(prefab);
    }

    public static T LoadRes<T>(string name) where T : UnityEngine.Object {
        return AssetBundleFramework.SimpleLoader.Load<T>(name);
    }

    public static void LoadPrefabPool(string name, Action<GameObject> callBack) {
        ItemPoolManager.Instance.GetItem(name, callBack);
    }

    public static string[] GetFilesName(string path) {
        if (string.IsNullOrEmpty(path)) {
            Debug.LogError("path 为空，不能遍历resources ！");
            return new string[0];
        }
        // Strips the input prefix from each subdirectory. Path "Lib/" with directory "Lib/Orc"
        // gives "Orc"; without a trailing separator the name keeps a leading separator.
        string[] dirs = Directory.GetDirectories(path);
        for (int i = 0; i < dirs.Length; i++) {
            dirs[i] = dirs[i].Substring(path.Length);
        }
        return dirs;
    }

    public static void LoadPrefabDelay(string name, Action<GameObject> callback) {
        SingletonBehaviour<GS2Runner>.Instance.DelayLoadPrefab(name, callback);
    }

    public static string GetTranslation(string key) {
        if (string.IsNullOrEmpty(key)) {
            return string.Empty;
        }
        string translation;
        if (I2.Loc.LocalizationManager.TryGetTranslation(key, out translation, true, 0, true, false, null, null)) {
            return translation;
        }
        // A null or empty key yields an empty string, and a key without a translation is returned
        // unchanged.
        return key;
    }

    public static string LoadText(string filePath) {
        return AssetBundleFramework.SimpleLoader.LoadText("StaticData/" + filePath);
    }

    public void DelayLoadPrefab(string name, Action<GameObject> callback) {
        StartCoroutine(DelayLoad(name, callback));
    }

    IEnumerator DelayLoad(string name, Action<GameObject> callback) {
        // Waits 0.1 seconds of scaled game time. The load never happens if this object is disabled
        // or destroyed first.
        yield return new WaitForSeconds(0.1f);
        LoadPrefab(name, callback);
    }

    static List<string> GetUseAsset() {
        List<string> assets = new List<string>();
        SingleBase<ConfigDataManager>.Instance.LoadAllConfigData();
        Debug.Log(" 当前cd 个数： " + SingleBase<ConfigDataManager>.Instance.cds.Count);
        foreach (KeyValuePair<string, BaseConfigData> pair in SingleBase<ConfigDataManager>.Instance.cds) {
            // Every loaded config must be a UnitConfigData; any other type makes unitData null at
            // the next line.
            UnitConfigData unitData = pair.Value as UnitConfigData;
            Debug.Log("modelName =" + unitData.modelName);
            assets.Add(unitData.modelName);
        }
        return assets;
    }

    public static void CopyAffetToResources() {
        List<string> assets = GetUseAsset();
        string editorPath = GetAssetLibEditor();
        string resourcesPath = GetAssetLibResources();
        for (int i = 0; i < assets.Count; i++) {
            Debug.Log("复制资源：" + editorPath + assets[i]);
            // Each model folder is copied under the same name from the editor library into the
            // Resources library.
            FileHelper.CopyFolderOrg(editorPath + assets[i], resourcesPath + assets[i]);
        }
    }

    public static void ClearResources() {
        GetUseAsset();
        GetAssetLibEditor();
        // Deletes the whole AssetLib folder under Resources.
        FileHelper.DeleteDir(GetAssetLibResources());
    }
}
