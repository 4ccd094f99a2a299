/*
 * Animates two parabolic moves in LateUpdate: JumpPlatform raises only the car body above
 * carOffsetY and lands it, and FlyToNextRoad carries the whole car from its current pose to the
 * first sample of the road the follower already holds. Landing raises ChangeColorLanded and
 * arrival turns autoFollow back on and raises OnNewRoad, each only while the car is playing. Clear
 * stops both moves and drops the body to carOffsetY.
 */
using UnityEngine;
using Zenritix.Unity;
using Game;

namespace Car
{
    /// <summary>
    /// The car's short jump after a change gate and its hop across the gap onto the next road.
    /// </summary>
    public class CarBehavior : MonoBehaviour
    {
        public float carOffsetY = 0.1f;
        public float jumpHeight = 1.5f;
        public float jumpTime = 0.8f;
        public float flyHeight = 5f;
        [HideInInspector]
        public bool isJump;

        CarManager manager;
        bool isFly;
        float jumpAcc, flyAcc, flyTime;
        Vector3 flyFrom, flyTo;
        Quaternion rotFrom, rotTo;

        /// <summary>
        /// Looked up on first use and then cached.
        /// </summary>
        CarManager Manager
        {
            get
            {
                if (manager == null)
                    manager = GetComponent<CarManager>();
                return manager;
            }
        }

        public void JumpPlatform()
        {
            isJump = true;
            // Restarting the clock lets a second JumpPlatform in mid-air begin a fresh arc.
            jumpAcc = 0;
            Manager.apperance.StageJumpEffect();
            Manager.apperance.SetJumpAirEffect(true);
        }

        /// <summary>
        /// The follower already holds the next road; the car flies from where it is to that road's
        /// start at its driving speed, then follows the road again.
        /// </summary>
        public void FlyToNextRoad()
        {
            var f = Manager.follower;
            var samples = f.samples;
            // With no samples there is nowhere to fly, so the car arrives at once.
            if (samples == null || samples.Length == 0)
            {
                Arrive();
                return;
            }
            flyFrom = transform.position;
            rotFrom = transform.rotation;
            flyTo = samples[0].position;
            rotTo = samples[0].rotation;
            // Distance over speed, with speed at least 1 and time at least 0.1 s: 30 units at
            // speed 20 takes 1.5 s, and 0.05 units takes 0.1 s.
            flyTime = Mathf.Max(Vector3.Distance(flyFrom, flyTo) / Mathf.Max(f.speed, 1f), 0.1f);
            flyAcc = 0;
            isFly = true;
        }

        public void Clear()
        {
            isJump = isFly = false;
            SetHeight(carOffsetY);
        }

        void SetHeight(float y)
        {
            var p = Manager.carTrans.localPosition;
            p.y = y;
            Manager.carTrans.localPosition = p;
        }

        // LateUpdate, so the height wins over swipes and lane tweens of the same frame.
        void LateUpdate()
        {
            if (isFly)
            {
                flyAcc += Time.deltaTime;
                float t = Mathf.Clamp01(flyAcc / flyTime);
                // 4t(1-t) is 0 at both ends and 1 at t = 0.5, so the arc peaks flyHeight above the
                // straight line halfway; at t = 0.25 it adds 0.75 × 5 = 3.75.
                transform.position = Vector3.Lerp(flyFrom, flyTo, t) + Vector3.up * (flyHeight * 4 * t * (1 - t));
                transform.rotation = Quaternion.Slerp(rotFrom, rotTo, t);
                if (t >= 1)
                {
                    // Puts the follower at the new road's start before autoFollow resumes.
                    Manager.follower.SetDistance(0);
                    Arrive();
                }
            }
            if (isJump)
            {
                jumpAcc += Time.deltaTime;
                float t = Mathf.Clamp01(jumpAcc / jumpTime);
                // Same arc shape on the local height: the peak is 0.1 + 1.5 = 1.6 at mid-jump.
                SetHeight(carOffsetY + jumpHeight * 4 * t * (1 - t));
                if (t >= 1)
                    Land();
            }
        }

        void Arrive()
        {
            isFly = false;
            // Not playing leaves autoFollow untouched and sends no event.
            if (!Manager.IsPlaying)
                return;
            Manager.follower.autoFollow = true;
            SingletonScript<GameEventHandler>.Instance.Notify(GameEvent.OnNewRoad);
        }

        void Land()
        {
            isJump = false;
            SetHeight(carOffsetY);
            Manager.apperance.Luodi();
            Manager.apperance.StageJumpEffectOff();
            if (Manager.IsPlaying)
                SingletonScript<GameEventHandler>.Instance.Notify(GameEvent.ChangeColorLanded);
        }
    }
}
