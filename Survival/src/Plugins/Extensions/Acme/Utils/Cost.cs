using UnityEngine;

namespace Plugins.Extensions.Acme.Utils
{
    public static class Cost
    {
        /// <summary>
        /// Coins to skip a wait: one for each minute begun, none when nothing is left.
        /// </summary>
        public static int GetInt(float seconds)
        {
            return seconds <= 0 ? 0 : Mathf.CeilToInt(seconds / 60f);
        }
    }
}
