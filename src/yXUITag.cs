/*
 * A component that carries a single editable flag, true by default.
 */
using UnityEngine;

public class yXUITag : MonoBehaviour {
	public bool editable = true;
}
