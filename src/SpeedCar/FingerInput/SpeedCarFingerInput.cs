/*
 * Turns horizontal mouse or touch drags into steering while the car is playing. Each physics step
 * takes the pointer's x as a fraction of screen width and passes the change since the previous
 * step to the car's OnMoveInput.
 */
using UnityEngine;
using Control;
using Zenritix.Unity;

namespace SpeedCar.FingerInput
{
    public class SpeedCarFingerInput : SingletonScript<SpeedCarFingerInput>
    {
        private float lastPosition;
        private bool isDown;

        private void FixedUpdate()
        {
            CarManager car = SingletonScript<GameManager>.Instance.Car;
            if (!car.IsPlaying)
                return;

            // Normalizing by width makes the delta the same on any resolution, e.g. 400 px then
            // 450 px on a 1000 px screen gives 0.4 then 0.45, a delta of 0.05.
            var curPosition = Input.mousePosition.x / Screen.width;
            // The press step only records a baseline, so the first move is measured from where the
            // finger landed rather than from an older position.
            if (Input.GetMouseButtonDown(0))
            {
                var b = Input.GetMouseButton(0);
                lastPosition = curPosition;
                isDown = true;
                return;
            }

            if (Input.GetMouseButton(0))
            {
                if (isDown)
                {
                    var delta = curPosition - lastPosition;
                    SingletonScript<GameManager>.Instance.Car.OnMoveInput(delta);
                    lastPosition = curPosition;
                }
                else
                {
                    // Handles a held button whose press was not caught as a button-down in a
                    // physics step; it sets the baseline first so no jump is sent.
                    lastPosition = curPosition;
                    isDown = true;
                }

            }
            else
                isDown = false;
        }

        private bool IsValide(FingerEvent ent)
        {
            CarManager car = SingletonScript<GameManager>.Instance.Car;
            return ent.Finger.Index == 0 && car != null && car.IsPlaying && Time.timeScale != 0;
        }

        public void Reset()
        {
            isDown = false;
        }
    }
}
