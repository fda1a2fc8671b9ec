using System.Collections.Generic;
using PvpFight35.QyEffect;

namespace PvpFight35
{
    public class impactPoint : role
    {
        public int shieldChange;

        // when hpChange<0 accept hurt when hpChange>0 accept blood
        public int hpChange;

        public CriticalType criticalType;

        /// <summary>
        /// The list is created with the object, so it is never null unless reassigned.
        /// </summary>
        public bool isMainRole;

        // describe the effect acting on this role
        public List<EffectData> effects = new List<EffectData>();
    }
}
