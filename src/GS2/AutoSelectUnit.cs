/*
 * Holds a static handle to the last AutoSelectUnit to wake, plus helpers that take a GameObject
 * for editor selection. The one helper with a body walks up to the owning Unit.
 */
using UnityEngine;

namespace GS2 {
    public class AutoSelectUnit : MonoBehaviour
    {
        public static AutoSelectUnit Instance;
        void Awake()
        {
            Instance = this;
        }
        public static void ClearUnityEditorSelect()
        {

        }

        public static void SelectUnityEditor(GameObject go)
        {
           
        }
        /// <summary>
        /// Returns the GameObject of the Unit that Unit.GetUnitFather finds above gop, or gop
        /// itself when there is none.
        /// </summary>
        static GameObject GetUnitGameObject(GameObject gop)
        {
            GameObject goTarget=gop;

            
            Unit su = Unit.GetUnitFather(gop.transform);
            if (su != null)
            {
                goTarget = su.gameObject;
            }
            return goTarget;
        }

        public static void SelectUnityEditorAdd(GameObject gop)
        {

        }
        public static void SelectUnityEditorDel(GameObject gop)
        {
         
        }


    }
}
