using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GS2
{
    /// <summary>
    /// A unit: made from its UnitConfigData, it wears the model its UnitEditor loads and carries
    /// the affects its config names. Units joined below it (by joints) are its descendants.
    /// </summary>
    public class Unit : GSU
    {
        public string unitPName;
        public BaseConfigData baseConfigData;
        /// <summary>
        /// The unit this one is joined to, if any.
        /// </summary>
        public Unit owner;

        public Action UpdateAction;
        public Action<Collision> OnCollisionEnterAction;
        public Action<Collision> OnCollisionStayAction;
        public Action<AffectBase> addAffectEvent;
        public Action<AffectBase> delAffectEvent;
        /// <summary>
        /// Raised for an affect added to or removed from this unit or any unit below it.
        /// </summary>
        public Action<AffectBase> AddAffectEventInDescendant;
        public Action<AffectBase> DeleteAffectEventInDescendant;
        public Action<GS2UnitEventType, object[]> OnUnitEvent;

        List<AffectBase> affects = new List<AffectBase>();

        public CommonActor actor
        {
            get
            {
                UnitEditor editor = GetComponent<UnitEditor>();
                return editor != null ? editor.actor : null;
            }
        }

        public override void InitialConfigData(BaseConfigData cd)
        {
            base.InitialConfigData(cd);
            baseConfigData = cd;
            unitPName = cd.pName;
            SingletonBehaviour<FieldManager>.Instance.AddUnit(this);
            UnitEditor editor = GetComponent<UnitEditor>();
            if (editor != null)
            {
                editor.InitialActor(cd);
            }
            UnitConfigData ucd = cd as UnitConfigData;
            if (ucd == null)
            {
                return;
            }
            for (int i = 0; i < ucd.cds.Count; i++)
            {
                GS2System.HandleAffect(new AffectData
                {
                    affectID = SingleBase<OnlyIDSystem>.Instance.GetMaxID(),
                    ownerUnitID = unitID,
                    lancherID = unitID,
                    cdName = ucd.cds[i],
                    pos = transform.position,
                    dir = transform.rotation.eulerAngles
                });
            }
        }

        void Update()
        {
            if (UpdateAction != null)
            {
                UpdateAction();
            }
        }

        void OnCollisionEnter(Collision collision)
        {
            if (OnCollisionEnterAction != null)
            {
                OnCollisionEnterAction(collision);
            }
        }

        void OnCollisionStay(Collision collision)
        {
            if (OnCollisionStayAction != null)
            {
                OnCollisionStayAction(collision);
            }
        }

        /// <summary>
        /// Hands back every affect and the model, then leaves the field.
        /// </summary>
        public override void ReturnGo()
        {
            for (int i = affects.Count - 1; i >= 0; i--)
            {
                ReturnGOAff(affects[i]);
            }
            SingletonBehaviour<FieldManager>.Instance.RemoveUnit(this);
            UnitEditor editor = GetComponent<UnitEditor>();
            if (editor != null)
            {
                editor.ReturnGoActor();
            }
            base.ReturnGo();
        }

        public void AddAffect(AffectBase aff)
        {
            affects.Add(aff);
            if (addAffectEvent != null)
            {
                addAffectEvent(aff);
            }
            for (Unit u = this; u != null; u = u.ParentUnit())
            {
                if (u.AddAffectEventInDescendant != null)
                {
                    u.AddAffectEventInDescendant(aff);
                }
            }
        }

        /// <summary>
        /// Takes the affect off this unit and hands it back.
        /// </summary>
        public void ReturnGOAff(AffectBase aff)
        {
            if (affects.Remove(aff))
            {
                if (delAffectEvent != null)
                {
                    delAffectEvent(aff);
                }
                for (Unit u = this; u != null; u = u.ParentUnit())
                {
                    if (u.DeleteAffectEventInDescendant != null)
                    {
                        u.DeleteAffectEventInDescendant(aff);
                    }
                }
            }
            aff.ReturnGo();
        }

        public T GetAffect<T>() where T : class
        {
            return GetAffet(typeof(T)) as T;
        }

        /// <summary>
        /// Adds to list every affect of type T on this unit, and on the units below it when
        /// recursive.
        /// </summary>
        public void GetAffect<T>(List<T> list, bool recursive) where T : class
        {
            List<AffectBase> found = new List<AffectBase>();
            GetAffet(typeof(T), found, recursive);
            list.AddRange(found.Cast<T>());
        }

        /// <summary>
        /// The first affect on this unit of the type (a class, base class or interface); null when
        /// none.
        /// </summary>
        public AffectBase GetAffet(Type type)
        {
            for (int i = 0; i < affects.Count; i++)
            {
                if (type.IsAssignableFrom(affects[i].GetType()))
                {
                    return affects[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Adds to list (without clearing it) every affect of the type on this unit, and on the
        /// units below it when recursive.
        /// </summary>
        public void GetAffet(Type type, List<AffectBase> list, bool recursive = false)
        {
            for (int i = 0; i < affects.Count; i++)
            {
                if (type.IsAssignableFrom(affects[i].GetType()))
                {
                    list.Add(affects[i]);
                }
            }
            if (recursive)
            {
                foreach (Unit child in ChildUnits())
                {
                    child.GetAffet(type, list, true);
                }
            }
        }

        /// <summary>
        /// The joint of this unit with that name, looked up among its children.
        /// </summary>
        public UnitBKJoint GetJoint(string jointName)
        {
            foreach (UnitBKJoint joint in GetComponentsInChildren<UnitBKJoint>(true))
            {
                if (joint.name == jointName && GetUnitFather(joint.transform) == this)
                {
                    return joint;
                }
            }
            return null;
        }

        public void UnequipUnit(Unit unit)
        {
            unit.owner = null;
            unit.transform.SetParent(null);
        }

        public void HandleEvent(GS2UnitEventType eventType, object[] args)
        {
            if (OnUnitEvent != null)
            {
                OnUnitEvent(eventType, args);
            }
        }

        /// <summary>
        /// The unit that holds this transform: the nearest Unit on it or above it.
        /// </summary>
        public static Unit GetUnitFather(Transform tran)
        {
            for (Transform t = tran; t != null; t = t.parent)
            {
                Unit unit = t.GetComponent<Unit>();
                if (unit != null)
                {
                    return unit;
                }
            }
            return null;
        }

        Unit ParentUnit()
        {
            return transform.parent == null ? null : GetUnitFather(transform.parent);
        }

        /// <summary>
        /// The units directly below this one.
        /// </summary>
        List<Unit> ChildUnits()
        {
            List<Unit> list = new List<Unit>();
            foreach (Unit u in GetComponentsInChildren<Unit>(true))
            {
                if (u != this && u.ParentUnit() == this)
                {
                    list.Add(u);
                }
            }
            return list;
        }
    }
}
