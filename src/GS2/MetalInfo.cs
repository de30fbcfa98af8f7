/*
 * Serializable data for a unit's element makeup. CollideFilter reads the first entry of eles to
 * decide how a line behaves.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Sirenix.OdinInspector;
namespace GS2 {

    [Serializable]
    public class MetalInfo
    {
        [Tooltip("元素成分列表")]
        public List<ElementInfo> eles=new List<ElementInfo>();
        public int state =1;
        public bool CanElectricity = true;
    }
    [Serializable]
    public class ElementInfo
    {
        [HorizontalGroup(width:0)]
        public ElementType ele;
        /// <summary>
        /// Range clamps only the value typed in the inspector. Values set from code are not limited
        /// to 0–1.
        /// </summary>
        [HorizontalGroup(width: 0)]
        [Range(0,1)]
        public float percentage;
        public ElementInfo(ElementType type, float percentage)
        {
            this.ele = type;
            this.percentage = percentage;
        }

        /// <summary>
        /// Enum.Parse is case-sensitive and throws ArgumentException for a name that is not an
        /// ElementType member.
        /// </summary>
        public static ElementType GetElementType(string type)
        {
           return (ElementType)Enum.Parse(typeof(ElementType), type);
        }

    }
}
