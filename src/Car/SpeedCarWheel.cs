/*
 * Spins the object about its local X axis at speed degrees per second.
 */
using UnityEngine;
using brinenor.unity.extension;

namespace Car
{
    public class SpeedCarWheel : BaseMonoBehaviour
    {
        public float speed = 10;
	
        void Update()
        {
            transform.Rotate(speed * Time.deltaTime, 0, 0);
        }
    }
}
