/*
 * Holds object pools keyed by asset name. A single manager is instantiated from a Resources
 * prefab, and its Awake registers every child that carries a vhPool. GetItem borrows from the pool
 * of that name or creates one. A new pool is cloned from the poolDemo template and filled from a
 * prefab loaded through GS2Runner.LoadPrefab.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using DORLAVEL;

public class ItemPoolManager : MonoBehaviour {

    public const string ItemPoolManagerPath = "ItemPoolManager";
    Dictionary<string, vhPool> pools = new Dictionary<string, vhPool>();
    public static ItemPoolManager Instance;
    public GameObject poolDemo;
    //加载预先存在的 对象池管理器
    public static void LoadedPoolManager() {
        //已经管理器加载 就不加载管理器了
        if (Instance != null ) {
            return;
        }
        Action<GameObject> instan = (go) => {
            GameObject.Instantiate(go);
        };
        GameObject go = Resources.Load<GameObject>(ItemPoolManagerPath);
        instan(go);

    }
    public static void ReleasePoolManager() {
        if (Instance != null) {
            if (Instance.gameObject) {
                Destroy(Instance.gameObject);
            }
            Instance = null;
        }
    }
    void Awake() {
        Initial();
    }
    IEnumerator delayInitial() {
        yield return new WaitForSeconds(0.1f);
        Initial();
    }

    void Initial() {
       Instance = this;
        for (int i = 0; i < transform.childCount; i++) {
            vhPool pool = transform.GetChild(i).GetComponent<vhPool>();
            if (pool != null) {
                // Pools are keyed by child GameObject name, and two children with the same name
                // make Dictionary.Add throw.
                pools.Add(pool.gameObject.name, pool);
            }
        }
    }

    //外部获得一个 东西
    public void GetItem(string itemName, Action<GameObject> callBack) {
        // A null name is only logged, after which TryGetValue throws ArgumentNullException.
        if (itemName == null) {
            Debug.LogError("name is null!");
        }
        vhPool pool;
        pools.TryGetValue(itemName, out pool); 
        if (pool != null) {
            pool.Borrow(callBack);
        } else {
            CreatePool(itemName, callBack);
        }
    }

    /// <summary>
    /// The pool is registered before the prefab loads, so later requests for the same name borrow
    /// from it instead of creating a second pool; a failed load removes it again.
    /// </summary>
    void CreatePool(string name, Action<GameObject> GetAction) {
        GameObject go = GameObject.Instantiate(poolDemo);
        go.transform.SetParent(this.transform, false);
        go.name = name;
        vhPool pool = go.GetComponent<vhPool>();
        pools.Add(name, pool);
        Action< GameObject> instan = (goo) => {
            if (goo == null) {
                Debug.Log("加载资源失败:" + name);
                pools.Remove(name);
                Destroy(go);
                return;
            }
            // The loaded prefab is instantiated once as the pool's inactive template under the
            // pool. A vhPoolGo is added with the pool reference only when the prefab has none.
            GameObject myDemo = GameObject.Instantiate(goo);
            myDemo.name = name;
            vhPoolGo poolGo = myDemo.GetComponent<vhPoolGo>();
            if (poolGo == null) {
                poolGo = myDemo.AddComponent<vhPoolGo>();
                poolGo.pool = pool;
            }
            poolGo.transform.SetParent(pool.transform);
            poolGo.gameObject.SetActive(false);
            pool.demo = myDemo;
            pool.Borrow(GetAction);
        };

        // LoadPrefab calls back synchronously, so the pool is set up and the first item borrowed
        // before CreatePool returns.
        GS2Runner.LoadPrefab(name, instan); 
    }
}
