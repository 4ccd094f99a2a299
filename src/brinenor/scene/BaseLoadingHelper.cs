/*
 * Base class for loading singletons that run a list of weighted steps in order and report overall
 * progress from 0 to 1. Steps can be callbacks, IProcess objects or coroutines, and each adds its
 * weight to the total. ProcessC resets the time scale to 1, sums the weights, then drives each
 * step's enumerator while computing progress from completed weight plus the current step's partial
 * progress. Steps have to be added before BeginProgress or PreLoad runs. Nothing here calls
 * OnFinished, which only sets isLoadingFinished.
 */
namespace brinenor.scene {
public abstract class BaseLoadingHelper<T> : Zenritix.Unity.SingletonScript<T> where T : Zenritix.Unity.SingletonScript<T> {
	private System.Collections.Generic.List<brinenor.scene.IProcess> processes = new System.Collections.Generic.List<brinenor.scene.IProcess>();

	private int total;

	private int loadedNum;

	private float progress;

	public float Progress { get { return this.progress; } }

	protected BaseLoadingHelper() {
	}

	public void AddProcess(EventDelegate.Callback callback) {
		this.processes.Add(new BaseLoadingHelper<T>.DelegateProcess(callback));
	}

	public void AddProcess(brinenor.scene.IProcess process) {
		this.processes.Add(process);
	}

	public void AddProcess(System.Collections.IEnumerator coroutine) {
		this.processes.Add(new brinenor.scene.CoroutineProcess(coroutine));
	}

	protected void BeginProgress() {
		this.StartCoroutine(this.ProcessC());
	}

	public virtual void OnFinished() {
		this.isLoadingFinished = true;
	}

	public virtual System.Collections.IEnumerator PreLoad() {
		return this.ProcessC();
	}

	private System.Collections.IEnumerator ProcessC() {
		UnityEngine.Time.timeScale = 1f;
		int totWeight = 0;
		for (int i = 0; i < this.processes.Count; i++) {
			totWeight += this.processes[i].GetWeight();
		}
		this.progress = 0f;
		this.total = totWeight;
		this.loadedNum = 0;
		for (int i = 0; i < this.processes.Count; i++) {
			brinenor.scene.IProcess process = this.processes[i];
			System.Collections.IEnumerator enumerator = process.Excec();
			// A step's weight is added to loadedNum only after its enumerator finishes. Steps that
			// return null are skipped.
			if (enumerator != null) {
				while (enumerator.MoveNext()) {
					// Example: with weights 1, 2, 1 (total 4), the second step at half progress
					// gives (1 + 2 × 0.5) / 4 = 0.5. The result is capped at 1.
					this.progress = UnityEngine.Mathf.Min(1f, (this.loadedNum * 1f + process.GetWeight() * process.GetProgress()) / this.total);
					yield return enumerator.Current;
				}
				this.IncreaseProgress(process.GetWeight());
			}
		}
		yield break;
	}

	public void IncreaseProgress(int inc) {
		this.loadedNum = this.loadedNum + inc;
		this.progress = UnityEngine.Mathf.Min(1f, this.loadedNum * 1f / this.total);
	}

	public bool isLoadingFinished;

	public class DelegateProcess : brinenor.scene.IProcess {
		public DelegateProcess(EventDelegate.Callback callback) {
			this.callback = callback;
		}

		/// <summary>
		/// The callback runs on the first MoveNext, so the progress computed at the single yield
		/// already counts this step as complete.
		/// </summary>
		public System.Collections.IEnumerator Excec() {
			this.isFinished = false;
			this.callback();
			this.isFinished = true;
			yield return null;
		}

		private EventDelegate.Callback callback;

		private bool isFinished;

		public float GetProgress() {
			return this.isFinished ? 1f : 0f;
		}

		/// <summary>
		/// Every callback step has weight 1.
		/// </summary>
		public int GetWeight() {
			return 1;
		}
	}
}
}
