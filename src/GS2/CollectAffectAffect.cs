/*
 * Per-unit registry that keeps live lists of the unit's affects, grouped by requested type. Static
 * GetCollect finds the unit's collector, or creates one through GS2System.HandleAffect with a
 * CollectAffectCD config. It then asks that collector for a type. The first request for a type
 * seeds its list from the affects already on the unit. From then on the unit's add and delete
 * affect events keep every tracked list in step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GS2 {
    public class CollectAffectAffect : AffectBase
    {
        // 集合 一组 unity  affect  (buff) 包含 相同的 data cd 什么的 那就要 重新 氛围组 。。。
        Dictionary<Type, List<AffectBase>> collect = new Dictionary<Type, List<AffectBase>>();
        /// <summary>
        /// The base initialisation runs before the handlers are hooked to the target's add and
        /// delete events.
        /// </summary>
        public override void Initial(AffectData msg)
        {
            base.Initial(msg);
            target.addAffectEvent += OnAddAff;
            target.delAffectEvent += OnDelAff;
        }
        /// <summary>
        /// After this, collect is null, so GetCollect must not be called on a returned instance.
        /// </summary>
        public override void ReturnGo()
        {
            target.addAffectEvent -= OnAddAff;
            target.delAffectEvent -= OnDelAff;
            collect.Clear();
            collect =null;
            base.ReturnGo();
        }

        public static List<AffectBase> GetCollect(Unit unit,Type type)
        {
            CollectAffectAffect collectAffect = unit.GetAffet(typeof(CollectAffectAffect)) as CollectAffectAffect;
            if (collectAffect == null)
            {
                // 不是 真实 创建 affect params 
                collectAffect = GS2System.HandleAffect(new AffectData() {affectID= SingleBase<OnlyIDSystem>.Instance.GetMaxID(), ownerUnitID = unit.unitID, lancherID=unit.groupID,level= SingleBase<OnlyIDSystem>.Instance.GetMaxID(), cdName = new CollectAffectCD(), affectTimes=null,pos=unit.transform.position,dir=unit.transform.rotation.eulerAngles }) as CollectAffectAffect;
            }
            return collectAffect.GetCollect(type);
        }
        /// <summary>
        /// The list handed back is the live one, so callers see later additions and removals
        /// without asking again.
        /// </summary>
        public List<AffectBase> GetCollect(Type type)
        {
            if (collect.ContainsKey(type)==false)
            {
                AddCollectType(type);
            }
            return collect[type];
        }
        void AddCollectType(Type type)
        {
            if (collect.ContainsKey(type))
            {
                return;
            }
            collect[type] = new List<AffectBase>();

            // Fills the new list with affects already on the target. recursive:false is passed
            // through to GetAffet.
            target.GetAffet(type, collect[type],recursive:false);
        }
        void OnAddAff(AffectBase aff)
        {

            Type tempType = aff.GetType();
            // 已考虑 affect 继承的也不行 不用考虑 acffect 对象 是叠加 还是 刷新 。 只收集 buff cd 的引用
            // 【收集某种值】
            // 例如  CollectAffectAffect  收集 SummonSkillAffect类型、
            // 自己的【SummonSkillAffect】，collectAffect的【collect】
            // 隔离思想
            foreach (var type in collect.Keys)
            {
                // IsAssignableFrom also matches subclasses, so a list tracked for a base type
                // takes derived affects too. One affect can sit in several lists.
                if (type.IsAssignableFrom(tempType))
                {
                    collect[type].Add(aff);
                }
            }
        }

        // 刷新 和 重复添加 affect ， 原始affect 导致 reqeustAffect 重复  用delaffect 替代 ，测试
        void OnDelAff(AffectBase aff)
        {
            Type tempType = aff.GetType(); 
            foreach (var type in collect.Keys)
            {
                if (type.IsAssignableFrom(tempType))
                {
                    // Remove returns false when the affect was never collected, for example
                    // because its type was tracked only after it was added. That case is logged as
                    // a warning.
                    if (collect[type].Remove(aff) ==false)
                    {

                        Debug.LogWarning(" 要释放affect 没有在集合中，这是错误的=" + tempType.Name + " ,fullName=" + tempType.FullName);
                    }
                }
            }

        }
    }
    /// <summary>
    /// Config that makes HandleAffect build a CollectAffectAffect. It does so by storing that
    /// class's type name.
    /// </summary>
    public class CollectAffectCD : AffectConfigData
    {
        public CollectAffectCD()
        {
            typeName = typeof(CollectAffectAffect).Name;
        }

    }
}
