/*
 * Base for click actions. Awake hooks OnClick to the ActionClick event of a DefaultPreviewButton
 * on the same GameObject.
 */
using UnityEngine;

public abstract class SAOnClickAction : MonoBehaviour {

	private void Awake() {
		DefaultPreviewButton b = GetComponent<DefaultPreviewButton>();
		// Without that component, OnClick is never subscribed.
		if(b != null) {
			b.ActionClick += OnClick;
		}
	}


	protected abstract void OnClick ();
}
