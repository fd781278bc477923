/*
 * Keeps one EnemyManager per island id, each holding the enemy objects it was given; calling Add
 * again for an id replaces its entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DefaultNamespace.Survival.Ai.Enemy
{
    /// <summary>
    /// The enemies of each island the player has landed on, by the placed island's id.
    /// </summary>
    public class EnemyFabric
    {
        private readonly Dictionary<int, EnemyManager> _managers = new Dictionary<int, EnemyManager>();

        /// <summary>
        /// Returns the live dictionary, so changes a caller makes alter this map.
        /// </summary>
        public Dictionary<int, EnemyManager> GetManagers()
        {
            return _managers;
        }

        public void Add(int island, List<GameObject> enemies)
        {
            _managers[island] = new EnemyManager(enemies);
        }
    }

    public class EnemyManager
    {
        private readonly List<GameObject> _enemies;

        public EnemyManager(List<GameObject> enemies)
        {
            _enemies = enemies;
        }

        public void Clear()
        {
            // Destroys each enemy, then empties the same list object the caller passed in.
            _enemies.ForEach(Object.Destroy);
            _enemies.Clear();
        }
    }
}
