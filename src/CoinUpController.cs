/*
 * Moves a spawned coin from its start point to a target, plays the coin sound, then destroys the
 * coin.
 */
using UnityEngine;

public class CoinUpController : MonoBehaviour
{
	public Vector3 tarLocation;
	public Vector3 curLocation;

	protected float timerMove;

	public void Reset ()
	{
		// The timer starts between -1 and -0.01, and Lerp clamps negative values to the start
		// point. A coin starting at -0.5 therefore waits about 0.17 seconds before moving, which
		// staggers the coins.
		timerMove = Random.Range (0, 100) * 0.01f - 1;

		curLocation = transform.position;
	}

	// Update is called once per frame
	void Update ()
	{
		timerMove += Time.deltaTime * 3;

		transform.position = Vector3.Lerp (curLocation, tarLocation, timerMove);

		if (timerMove >= 1) {
			if (GameLoop.Instance != null) {
				GameLoop.Instance.PlaySoundCoin ();
			}

			Destroy (gameObject);
		}
	}
}
