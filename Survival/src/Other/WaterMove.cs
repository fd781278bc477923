using UnityEngine;

namespace Other
{
    /// <summary>
    /// The flow of the sea while the boat sails; the water's renderer scrolls by it.
    /// </summary>
    public class WaterMove : MonoBehaviour
    {
        private float _end;

        public Vector3 Flow { get; private set; }

        public void Move(Vector3 flow, float duration)
        {
            Flow = flow;
            _end = Time.time + duration;
        }

        public void Stop()
        {
            Flow = Vector3.zero;
        }

        private void Update()
        {
            if (Time.time >= _end)
            {
                Stop();
            }
        }
    }
}
