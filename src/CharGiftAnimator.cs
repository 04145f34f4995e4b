/*
 * Plays a one-shot scale-up effect: after StartAnimate, each frame grows the object's scale from
 * half to one and a half times over about a third of a second.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharGiftAnimator : MonoBehaviour
{
	protected float timer;
	protected bool isAnimating;

	public void Animate ()
	{
		if (!isAnimating) {
			return;
		}

		// Multiplying by 3 makes timer reach 1 after about 0.33 seconds; Lerp clamps at 1, so the
		// final scale is exactly 1.5.
		timer += Time.deltaTime * 3;

		Vector3 tarScale = Vector3.Lerp (Vector3.one * 0.5f, Vector3.one * 1.5f, timer);

		transform.localScale = tarScale;

		if (timer >= 1) {
			isAnimating = false;
		}
	}

	public void StartAnimate ()
	{
		timer = 0;

		isAnimating = true;
	}

	// Update is called once per frame
	void Update ()
	{
		Animate ();
	}
}
