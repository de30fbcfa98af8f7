using System;

namespace GS2
{
    public static class BattleEventCenter
    {
        /// <summary>
        /// Raised for each affect handled onto a unit.
        /// </summary>
        public static Action<AffectBase> OnNewOrUpdateAffectEvent;
    }
}
