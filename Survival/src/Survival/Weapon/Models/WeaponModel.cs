/*
 * Serializable stats of one weapon: range, damage from MinDamage to MaxDamage, attack time, and
 * two sound lists.
 */
using System;
using System.Collections.Generic;

namespace Survival.Weapon.Models
{
    [Serializable]
    public class WeaponModel
    {
        public string Uid;
        public float Range;
        public float MinDamage;
        public float MaxDamage;
        public float TimeForAttack;
        public List<string> ActionSounds;
        public List<string> InSounds;
    }
}
