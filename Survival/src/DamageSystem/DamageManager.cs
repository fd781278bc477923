using UnityEngine;

namespace DamageSystem
{
    public class DamageManager
    {
        /// <summary>
        /// Lowers the target's hit points and destroys it at zero; a target without hit points takes no damage.
        /// </summary>
        public void DoDamage(GameObject target, float damage)
        {
            HitPoints hitPoints = target.GetComponent<HitPoints>();
            if (hitPoints == null)
            {
                return;
            }

            hitPoints.Value -= damage;
            Debug.Log(target.name + " is hit for " + damage.ToString("F1") + ", " + hitPoints.Value.ToString("F1") + " left");
            if (hitPoints.Value <= 0)
            {
                Object.Destroy(target);
            }
        }
    }
}
