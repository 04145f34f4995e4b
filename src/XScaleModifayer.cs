/*
 * Rescales the object so its bounds width matches XMaxSize percent of the screen width. It runs at
 * Awake and, unless calulateStartOnly is set, on every FixedUpdate.
 */
using UnityEngine;

public class XScaleModifayer : MonoBehaviour {

	public bool scaleDownOnly = false;
	public bool calulateStartOnly = false;
	public float XMaxSize = 10f;

	void Awake () {
		Calculate();
	}

	void FixedUpdate () {
		if(!calulateStartOnly) {
			Calculate();
		}
	}


	public void Calculate() {
		Rect r = PreviewScreenUtil.getObjectBounds(gameObject);
		
		// On an 800-pixel screen, XMaxSize 10 gives 80. A width of 40 gives k = 2 and doubles the
		// scale, but scaleDownOnly returns early for anything narrower than MaxSize.
		float MaxSize = Screen.width / 100f * XMaxSize;
		if(r.width < MaxSize && scaleDownOnly) {
			return;
		}

		float k = MaxSize / r.width;

		transform.localScale = transform.localScale * k;
		
	}
}
