/*
 * Singleton that runs actions immediately, after a real-time delay, or by integer key. HandleC
 * chains several coroutines into one, running each to the end before starting the next. Delayed
 * actions wait through WaitForRealSeconds inside this component's own coroutine. Keyed actions are
 * stored in actionDict: AddHandleAction sets or replaces the action for a key, and SendMessage
 * looks it up and calls it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Zenritix.Async {
	public class Handler : Zenritix.Unity.SingletonScript<Handler> {
		private Dictionary<int, Action<Handler.Message>> actionDict = new Dictionary<int, Action<Handler.Message>>();

		/// <summary>
		/// The coroutine is handed to CoroutineTask, and this object does not start it itself.
		/// </summary>
		public CoroutineTask StartCoroutineWrapper(IEnumerator coroutine) {
			return new CoroutineTask(coroutine, true);
		}

		public void Handle(params IEnumerator[] coroutines) {
			this.StartCoroutine(this.HandleC(coroutines));
		}

		public IEnumerator HandleC(params IEnumerator[] coroutines) {
			for (int i = 0; i < coroutines.Length; i++) {
				IEnumerator coroutine = coroutines[i];
				// Each coroutine is stepped to completion before the next one starts, and each
				// yielded value is passed up to Unity.
				while (coroutine.MoveNext()) {
					yield return coroutine.Current;
				}
			}
		}

		public void Handle(Action<Handler.Message> action) {
			this.Handle(action, null);
		}

		public void Handle(Action<Handler.Message> action, Handler.Message message) {
			action(message);
		}

		public void HandleDelay(Action<Handler.Message> action, float time) {
			this.HandleDelay(action, null, time);
		}

		public void HandleDelay(Action<Handler.Message> action, Handler.Message message, float time) {
			this.StartCoroutine(this.HandleDelayC(action, message, time));
		}

		private IEnumerator HandleDelayC(Action<Handler.Message> action, Handler.Message message, float time) {
			IEnumerator wait = new WaitForRealSeconds(time).CoroutineMethod();
			while (wait != null && wait.MoveNext()) {
				yield return wait.Current;
			}
			if (action != null) {
				// Exceptions from the action are caught and logged, so a failing callback ends only
				// this coroutine.
				try {
					action(message);
				} catch (Exception e) {
					Zenritix.Debug.Debuger.LogError(e);
				}
			}
		}

		public void AddHandleAction(int what, Action<Handler.Message> action) {
			// Assigning through the indexer replaces any existing action for the key instead of
			// throwing.
			this.actionDict[what] = action;
		}

		public void RemoveHandleAction(int what) {
			this.actionDict.Remove(what);
		}

		public Action<Handler.Message> GetHandleAction(int what) {
			// The dictionary indexer throws KeyNotFoundException for an unregistered key, so both
			// SendMessage overloads throw for an unknown what. Their null checks only cover a key
			// registered with a null action.
			return this.actionDict[what];
		}

		public void ClearHandleAction() {
			this.actionDict.Clear();
		}

		public void SendMessage(int what) {
			Action<Handler.Message> action = this.GetHandleAction(what);
			if (action != null) {
				action(null);
			}
		}

		/// <summary>
		/// message must be non-null: its what field selects the action, and the whole message is
		/// passed to it.
		/// </summary>
		public void SendMessage(Handler.Message message) {
			Action<Handler.Message> action = this.GetHandleAction(message.what);
			if (action != null) {
				action(message);
			}
		}

		public class Message {
			public int what;
			public object message;
		}
	}
}
