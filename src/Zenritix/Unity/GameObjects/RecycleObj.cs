/*
 * Base for components whose subclasses restore their own state through Reset.
 */
using UnityEngine;

namespace Zenritix.Unity.GameObjects
{
	public abstract class RecycleObj : MonoBehaviour
	{
		public abstract void Reset ();
	}
}
