/*
 * Queues the startup steps for the main scene in order. The steps preload UI, briefly open and
 * close one page, switch to endless mode and ask the platform for server time. Ten short waits
 * follow, then the base class runs the queue. When the queue finishes, every page is closed and
 * the main page is shown.
 */
using System.Collections;
using System.Collections.Generic;
using Control;
using game.mode;
using Zenritix.Unity.UI;
using Zenritix.Unity;
using UnityEngine;

namespace Game
{
    public class MainLoadingHelper : brinenor.scene.BaseLoadingHelper<MainLoadingHelper>
    {
        public override IEnumerator PreLoad()
        {
            AddProcess(new EventDelegate.Callback(UIManager.Instance.PreLoadUI));
            AddProcess(PreloadUI());
            AddProcess(new EventDelegate.Callback(
                () =>
                {
                    GameManager.Instance.ChangeGameMode(EndlessModeController.Instance);
                })
            );
			AddProcess (new EventDelegate.Callback (() => {
				DoodlePlatform.fetchServerTimeSec();
			}));
            // Ten waits of 0.1 s add about one second after the earlier steps.
            for (var i = 0; i < 10; i++)
            {
                AddProcess(Wait(0.1f));
            }
            return base.PreLoad();
        }

        /// <summary>
        /// Waits one frame, then keeps the page open for half a second before closing it.
        /// </summary>
        private IEnumerator PreloadUI()
        {
            yield return null;
            UIManager.Instance.Show("PageChallenge");
            yield return new WaitForSeconds(0.5f);
            UIManager.Instance.Close("PageChallenge");
        }

        private IEnumerator Wait(float value)
        {
            yield return new WaitForSeconds(value);
        }

        public override void OnFinished()
        {
            base.OnFinished();
            UIManager.Instance.CloseAll();
            UIManager.Instance.Show("PageMain");
        }
    }
}
