/*
 * An asset listing weapons; Get returns the first weapon with the given Uid, or null if none
 * matches.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Survival.Weapon.Models
{
    [CreateAssetMenu(menuName = "Weapon/ArmsData", fileName = "ArmsData")]
    public class ArmsData : ScriptableObject
    {
        public List<WeaponModel> Weapons;

        public WeaponModel Get(string uid)
        {
            return Weapons.Find(x => x.Uid == uid);
        }
    }
}
