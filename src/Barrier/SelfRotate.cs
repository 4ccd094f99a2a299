/*
 * Spins the object about its local Y axis; with speed 60 it turns 60 degrees per second.
 */
using UnityEngine;

namespace Barrier
{
    public class SelfRotate : MonoBehaviour
    {
        public float speed = 60;

        void Update()
        {
            transform.Rotate(0, speed * Time.deltaTime, 0);
        }
    }
}
