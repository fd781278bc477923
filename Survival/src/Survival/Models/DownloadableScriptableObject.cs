using UnityEngine;

namespace Survival.Models
{
    /// <summary>
    /// A data asset that can be emptied before new data is loaded into it.
    /// </summary>
    public abstract class DownloadableScriptableObject : ScriptableObject
    {
        public virtual void Clear()
        {
        }
    }
}
