/*
 * Unit component that manages its visual actor: it loads the actor from the pool by name, hangs it
 * under actorPivot, and returns it on request. Showing and hiding toggle the pivot instead of the
 * actor.
 */
using System;
using UnityEngine;

namespace GS2 {
    public class UnitEditor : MonoBehaviour
    {
        protected ActorBase baseAcotr;
        public Transform actorPivot;
        public CommonActor actor;
        public Transform bulletShootPivot;
        public Transform GetBulletShootPivot()
        {
            return bulletShootPivot;
        }
        /// <summary>
        /// Nothing happens when the config gives no actor name. Otherwise the callback stores the
        /// actor, places it at the pivot's origin, and replaces bulletShootPivot with the actor's
        /// own. Until that callback runs, GetBulletShootPivot returns the previous value.
        /// </summary>
        public void InitialActor(BaseConfigData configData)
        {
            string pName = configData.GetActorName();
            if (string.IsNullOrEmpty(pName) == false)
            {
                Action<GameObject> goAction = (go) => {
                    actor = go.GetComponent<CommonActor>();
                    baseAcotr = actor;
                    actor.Initial(actorPivot, Vector3.zero);
                    bulletShootPivot = actor.GetBulletShotPivot();
                };
                ItemPoolManager.Instance.GetItem(pName, goAction);
            }
        }

        /// <summary>
        /// actor is cleared after it is returned, so repeat calls do nothing.
        /// </summary>
        public virtual void ReturnGoActor()
        {
            if (actor != null)
            {
                actor.ReturnGo();
                actor = null;
            }

        }
        /// <summary>
        /// Deactivating actorPivot hides the actor with it, but the actor stays attached and is not
        /// returned.
        /// </summary>
        public void HideAcotor()
        {
            actorPivot.gameObject.SetActive(false);
        }
        public void ShowActor()
        {
            actorPivot.gameObject.SetActive(true);
        }



    }
}
