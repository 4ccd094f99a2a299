using UnityEngine;
using jalriNor.Unity.GameObjects;
using brinenor.unity.extension;

namespace Car
{
    public class CarBlink : BaseMonoBehaviour
    {

        public Renderer[] renderers;
        private bool running = false;
        /// <summary>
        /// Toggles every 0.1 s while running, giving five on/off cycles per second.
        /// </summary>
        TimeAcc acc = new TimeAcc(0.1f, false);
        private bool flag = true;

        public void CachedRenderer()
        {
            renderers = GetComponentsInChildren<Renderer>();
        }

        void Update()
        {
            // Skips toggling while the game is paused (timeScale 0).
            if (running && acc.Update() && renderers != null && Time.timeScale > 0)
            {
                for (int i = 0; i < renderers.Length; i++)
                {
                    renderers[i].enabled = flag;
                }
                flag = !flag;
            }
            // On pause the renderers are forced back on, so a frozen frame never leaves the car
            // invisible (flag is the next value to set: true while they are hidden).
            if (Time.timeScale == 0 && flag)
            {

                for (int i = 0; i < renderers.Length; i++)
                {
                    renderers[i].enabled = true;
                }
                flag = false;
            }
        }

        public void SetBlink(bool running)
        {
            this.running = running;
            // Stopping always leaves the car visible; CachedRenderer must have run first or
            // renderers is null.
            if (!running)
            {
                for (int i = 0; i < renderers.Length; i++)
                {
                    renderers[i].enabled = true;
                }
            }
        }

    }

}
