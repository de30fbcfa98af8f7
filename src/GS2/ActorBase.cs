using DORLAVEL;
using UnityEngine;

namespace GS2
{
    /// <summary>
    /// A model a unit wears, taken from a pool and handed back to it.
    /// </summary>
    public class ActorBase : MonoBehaviour
    {
        public Renderer actorBaseRenderer;
        public Transform bulletShotPivot;

        public Transform GetBulletShotPivot()
        {
            return bulletShotPivot;
        }

        public virtual void ReturnGo()
        {
            vhPoolGo poolGo = GetComponent<vhPoolGo>();
            if (poolGo != null)
            {
                poolGo.ReturnGo();
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
