using DORLAVEL;
using UnityEngine;

namespace GS2
{
    /// <summary>
    /// Anything on the field: its ids, team and name, made from config data and handed back to its
    /// pool when it leaves.
    /// </summary>
    public class GSU : MonoBehaviour
    {
        public int unitID;
        public int teamID;
        public int groupID;
        public string unitName;

        public virtual void InitialConfigData(BaseConfigData cd)
        {
            unitName = cd.GetUName();
            SingletonBehaviour<FieldManager>.Instance.AddGSU(this);
        }

        /// <summary>
        /// The size of the model it wears; null when it has none.
        /// </summary>
        public ActorSize GetActorSize()
        {
            return GetComponentInChildren<ActorSize>();
        }

        public virtual void ReturnGo()
        {
            SingletonBehaviour<FieldManager>.Instance.RemoveGSU(this);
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
