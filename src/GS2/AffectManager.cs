using System;
using System.Collections.Generic;
using System.Linq;

namespace GS2
{
    /// <summary>
    /// The live affects by id, and the making of an affect from its class name.
    /// </summary>
    public class AffectManager : SingletonBehaviour<AffectManager>
    {
        Dictionary<long, AffectBase> affects = new Dictionary<long, AffectBase>();
        static Dictionary<string, Type> affectTypes;

        public AffectBase GetAffect(long affectID)
        {
            AffectBase aff;
            affects.TryGetValue(affectID, out aff);
            return aff;
        }

        public void AddAffect(AffectBase aff)
        {
            affects[aff.ID] = aff;
        }

        public void RemoveAffect(AffectBase aff)
        {
            AffectBase cur;
            if (affects.TryGetValue(aff.ID, out cur) && cur == aff)
            {
                affects.Remove(aff.ID);
            }
        }

        /// <summary>
        /// Puts a new affect of the named class on the unit; null when no affect class has that
        /// name.
        /// </summary>
        public static AffectBase CreateAffect(Unit unit, string typeName)
        {
            if (affectTypes == null)
            {
                affectTypes = typeof(AffectBase).Assembly.GetTypes()
                    .Where(t => typeof(AffectBase).IsAssignableFrom(t) && !t.IsAbstract)
                    .GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());
            }
            Type type;
            if (typeName == null || !affectTypes.TryGetValue(typeName, out type))
            {
                return null;
            }
            return unit.gameObject.AddComponent(type) as AffectBase;
        }
    }
}
