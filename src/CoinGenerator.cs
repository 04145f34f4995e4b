/*
 * Controls a treasure chest image that opens, sends out coin objects, and shuts again. Only one
 * instance is kept, and later copies destroy themselves in Awake. OpenBox shows the open sprite
 * and spawns the coins. Update then switches back to the closed sprite after half a second.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinGenerator : MonoBehaviour
{
	private static CoinGenerator instance = null;

	public static CoinGenerator Instance {
		get {
			return instance;
		}
	}

	void Awake ()
	{
		if (instance != null && instance != this) {
			Destroy (gameObject);
			return;
		}
			
		instance = this;
	}

	public Sprite treasureClose;
	public Sprite treasureOpen;
	protected Image treasureSprite;

	public GameObject prefabCoin;
	public GameObject targetCoin;

	protected bool showBonus;
	protected float showBonusTime;

	// Use this for initialization
	void Start ()
	{
		// Reset and OpenBox use treasureSprite, so calling them before Start has run would leave
		// it null.
		treasureSprite = GetComponent<Image> ();

		treasureSprite.sprite = treasureClose;
	}

	public void Reset ()
	{
		treasureSprite.sprite = treasureClose;
	}

	public void OpenBox (int totalCoinCreate)
	{
		showBonus = true;
		showBonusTime = 0;

		treasureSprite.sprite = treasureOpen;

		GenerateCoins (totalCoinCreate);
	}

	protected void GenerateCoins (int totalCoinCreate)
	{
		Vector3 curPos = transform.position;

		for (int i = 0; i < totalCoinCreate; i++) {
			GameObject cCoin = GameObject.Instantiate (prefabCoin);

			// Random.Range with ints excludes the max, so offset is 0 to 0.19; after subtracting
			// 0.1, coins spawn between 0.1 left and 0.09 right of the chest.
			float offset = Random.Range (0, 20) * 0.01f;

			Vector3 init = curPos;
			init.x = curPos.x + offset - 0.1f;
			init.y = curPos.y + 0.1f;

			cCoin.transform.position = init;
			cCoin.GetComponent<CoinUpController> ().tarLocation = targetCoin.transform.position;
			// Reset reads the coin's current position as its start point, so it must come after
			// the position is set above.
			cCoin.GetComponent<CoinUpController> ().Reset ();
		}
	}

	protected void UpdateShowBonus ()
	{
		if (!showBonus) {
			return;
		}

		// The factor 2 keeps the chest open for about 0.5 seconds.
		showBonusTime += Time.deltaTime * 2;

		if (showBonusTime >= 1) {
			showBonus = false;

			treasureSprite.sprite = treasureClose;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		UpdateShowBonus ();
	}

}
