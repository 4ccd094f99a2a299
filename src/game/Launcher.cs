using System.Collections;
using UnityEngine;
using Zenritix.Unity.UI;

namespace Game
{
    /// <summary>
    /// The launch, as the launch scene runs it: marks the launched flow, shows the loading page,
    /// runs the loader feeding its progress to the page each frame, then finishes on PageMain.
    /// </summary>
    public class Launcher : MonoBehaviour
    {
        void Awake()
        {
            GlobalData.Instance.isFromLaunch = true;
        }

        void Start()
        {
            StartCoroutine(Launch());
        }

        IEnumerator Launch()
        {
            UIManager.Instance.Show("FixedLoadingPage");
            FixedLoadingPage page = UIManager.Instance.GetPage<FixedLoadingPage>();
            MainLoadingHelper loader = MainLoadingHelper.Instance;
            bool done = false;
            StartCoroutine(Load(loader.PreLoad(), () => done = true));
            while (!done)
            {
                page.UpdateProgress(loader.Progress);
                yield return null;
            }
            page.UpdateProgress(loader.Progress);
            loader.OnFinished();
        }

        IEnumerator Load(IEnumerator steps, System.Action onDone)
        {
            yield return StartCoroutine(steps);
            onDone();
        }
    }
}
