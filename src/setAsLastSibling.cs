/*
 * Moves this object to the end of its sibling order, optionally whenever it is enabled.
 */
using UnityEngine;

public class setAsLastSibling : MonoBehaviour {

	public bool lastSublingOnEnabled;

	void OnEnable () {
		if (lastSublingOnEnabled)
		{
			LastSibling();
		}
	}

	public void LastSibling() {
		transform.SetAsLastSibling();
	}
}
