/*
 * Reuses copies of a template GameObject instead of instantiating a new one each time. Borrowing
 * goes through a callback queue that waits until the template is assigned. Each borrowed object is
 * either the most recently returned idle one or a new clone, and each clone carries a vhPoolGo
 * pointing back to this pool, so the object can later hand itself back to be deactivated and
 * stored as idle.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace DORLAVEL
{
    public class vhPool : MonoBehaviour
    {
        public GameObject demo;
        /// <summary>
        /// Holds idle objects only; borrowed ones are not tracked here.
        /// </summary>
        List<GameObject> queue = new List<GameObject>();

        public bool SetParent = true;

        /// <summary>
        /// Pending borrow callbacks, served in the order they were added.
        /// </summary>
        List<Action<GameObject>> borrows = new List<Action<GameObject>>();

        public void Borrow(Action<GameObject> callback)
        {
            borrows.Add(callback);
            StartCoroutine(BorrowDelay());
        }
        
        /// <summary>
        /// While there is no template it yields and retries each frame. Once demo is set, it serves
        /// every pending callback in one pass, so a coroutine started later may find the list
        /// already empty.
        /// </summary>
        IEnumerator BorrowDelay()
        {
            while (borrows.Count > 0)
            {
                if (demo == null)
                {
                    yield return 0;
                    continue;
                }
                if(borrows[0] != null)
                {
                    borrows[0](Borrow());
                }
                borrows.RemoveAt(0);
            }
        }
        
        GameObject Borrow()
        {
            GameObject go;
            if (this.queue.Count > 0)
            {
                // Takes from the end of the list, so the last object returned is the first reused.
                go = this.queue[this.queue.Count - 1];
                this.queue.RemoveAt(this.queue.Count - 1);
            }
            else
            {
                go = this.Create();
            }

            go.SetActive(true);
            return go;
        }

        public T Borrow<T>()
        {
            var go  = Borrow();
            return go.GetComponent<T>();
        }

        GameObject Create()
        {
            GameObject go = Instantiate(demo);
            go.transform.SetParent(this.transform, false);

            vhPoolGo vpoolObj = go.GetComponent<vhPoolGo>();
            if (vpoolObj == null)
            {
                vpoolObj = go.AddComponent<vhPoolGo>();

            }
            vpoolObj.pool = this;
            return go;
        }

        public void ReturnGo(GameObject go)
        {
            // An object that is already idle is ignored, so returning it twice does not store it
            // twice.
            for (int i = 0; i < this.queue.Count; i++)
            {
                if (this.queue[i] == go)
                {
                    return;
                }
            }
            
            if (SetParent)
            {
                go.transform.SetParent(this.transform, false);
            }
            
            go.transform.localScale = Vector3.one;
            this.queue.Add(go);
            go.SetActive(false);
        }
    }

    public class vhPoolGo : MonoBehaviour
    {
        [HideInInspector]
        public vhPool pool;

        public void ReturnGo()
        {
            if (this.pool != null)
            {
                this.pool.ReturnGo(this.gameObject);
            }
            else
            {
                // With no pool to keep the object, it is destroyed instead.
                Destroy(this.gameObject);
            }
        }
    }
}
