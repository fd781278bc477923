/*
 * Island object that keeps a billboard image turned toward the player. Awake finds the object
 * tagged "Player", puts the image on sorting order 10 and starts a loop that re-aims it every two
 * seconds. Start aims it once as well. SpriteOn swaps between the image and the full island model.
 */
using System.Collections;
using UnityEngine;

namespace Survival.Islands.Data
{
    public class IslandGameObject : MonoBehaviour
    {
        public Transform PlayerPoint;
        public Transform ViewPoint;
        public GameObject Island;
        public GameObject Image;
        
        private Transform _player;


        private void Awake()
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            if (player == null)
            {
                Debug.LogErrorFormat("[{0}]| player == null", GetType());
                // Without a player the coroutine is never started and LookAt stays a no-op.
                return;
            }

            _player = player.transform;
            
            if (Image != null)
            {
                MeshRenderer renderer = Image.GetComponent<MeshRenderer>();
                renderer.sortingOrder = 10;
            }
            
            StartCoroutine(RareUpdate());
        }

        private void Start()
        {
            LookAt();
        }

        public void SpriteOn(bool on)
        {
            if (Image == null || Island == null)
            {
                return;
            }
            
            Image.SetActive(on);
            // Image and island model are shown one at a time; switching to the image re-aims it
            // immediately instead of waiting for the next two-second tick.
            Island.SetActive(!on);
            if (on)
            {
                LookAt();
            }
        }

        private IEnumerator RareUpdate()
        {
            if (Island == null || Image == null || _player == null)
            {
                yield return null;
            }
            
            while (true)
            {
                LookAt();

                // Re-aims every two seconds rather than each frame, until the object is destroyed
                // or disabled.
                yield return new WaitForSeconds(2);
                
            }
            
        }

        private void LookAt()
        {
            if (_player == null || Image == null)
            {
                return;
            }
            
            // The target's height is fixed at 0, so the image turns toward the player's horizontal
            // position at ground level.
            Vector3 pointForLook = new Vector3(_player.position.x, 0, _player.position.z);
            Image.transform.LookAt(pointForLook);
        }
    }
}
