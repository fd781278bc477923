/*
 * Play only writes the clip name to the Unity console.
 */
using UnityEngine;

namespace Other
{
    public class AudioPlayer
    {
        public void Play(string clip)
        {
            Debug.Log("Sound " + clip);
        }
    }
}
