/*
 * Drives the gift reveal. AnimateGift hides the result screen and chooses the reward from the
 * global bonus and gift types: a coin amount, or a random locked character code. It then shows the
 * closed chest or statue and schedules Flash half a second later. DoThunder is the second step: it
 * moves the thunder effect over the chest and opens the box. It then spawns coins or records the
 * unlocked character, shows the result screen and fills it through updateUI. total_money and
 * bonus_code carry the choice from AnimateGift to DoThunder, so AnimateGift must run first.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the gift reveal. BONUS_MONEY gives coins from a chest, and any other value gives a statue
/// that unlocks a random locked character.
/// </summary>
public class GiftController : MonoBehaviour {
	public GameObject flash;
	public GameObject treasure;
	public GameObject statue;
	public GameObject thunder;
	public GameObject prefabCoin;
	
	public GameObject spriteCharsPrefab;

	/// <summary>
	/// Set by AnimateGift. DoThunder uses it for the number of coins, and updateUI uses it for the
	/// label and the added balance.
	/// </summary>
	protected int total_money;
	/// <summary>
	/// Character index used for CharName, characterSprites and hasUnlockedChar alike.
	/// </summary>
	protected int bonus_code;

	public GameObject resultScrn;
	public Text gotTxt;
	public Image gotImg;
	public Text coinTxt;
	public GameObject targetCoin;
	

	public AudioClip coinSound;
	public AudioClip charSound;

	/// <summary>
	/// The first Awake claims this field. Later copies destroy their own GameObject, so Instance
	/// keeps pointing at the first.
	/// </summary>
	private static GiftController instance = null;
	public static GiftController Instance
	{
		get
		{
			return instance;
		}
	}
	
	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
	}
	public void AnimateGift( ) {
		// Invoke finds the method by its name string, so this text must match the Flash method.
		Invoke("Flash", 0.5f);

		resultScrn.SetActive(false);

		treasure.SetActive(false);
		statue.SetActive(false);

		if(Common.App.BONUS_TYPE == Common.Constant.BONUS_MONEY) {
			if(Common.App.GIFT_TYPE == Common.Constant.GIFT_MONEY_SESSION) {
				total_money = 132;
				// The session and first-play gifts stamp lastGift, and the video gift stamps
				// lastVideo. Any other type keeps the previous total_money.
				SaveData.lastGift = System.DateTime.Now.Ticks;

			} else 
			if(Common.App.GIFT_TYPE == Common.Constant.GIFT_MONEY_FIRST) {
				total_money = 500;
				SaveData.isFirstEverPlay = false;
				SaveData.lastGift = System.DateTime.Now.Ticks;
			} else
			if(Common.App.GIFT_TYPE == Common.Constant.GIFT_VIDEO) {
				total_money = 100;
				SaveData.lastVideo = System.DateTime.Now.Ticks;
			}	

			treasure.SetActive(true);
			treasure.GetComponent<TreasureBox>().CloseBox();
		} else {
			//find a random avatar
			int totalAvLoc = SaveData.TotalLockedCharacter();
			// The integer Random.Range excludes its upper bound. With 3 locked characters
			// rndLockAv is 0, 1 or 2. GetCodeForUnlockCharacter turns it into bonus_code.
			int rndLockAv = Random.Range(0, totalAvLoc);

			Debug.Log("total left " + totalAvLoc + " " + rndLockAv);

			bonus_code = SaveData.GetCodeForUnlockCharacter(rndLockAv);

			//show it
			statue.SetActive(true);

			statue.GetComponent<TreasureBox>().CloseBox();
		}

		// Shows the balance before the gift, because updateUI adds total_money only after
		// DoThunder.
		coinTxt.text = SaveData.totalCoin.ToString();
	}

	protected void updateUI() {
		if(Common.App.BONUS_TYPE == Common.Constant.BONUS_MONEY) {
			// Coins are credited here rather than in AnimateGift. Each updateUI call in the money
			// branch adds total_money once more.
			gotTxt.text = total_money + " coins";
			SaveData.totalCoin += total_money;

			coinTxt.text = SaveData.totalCoin.ToString();
			gotImg.gameObject.SetActive(false);

		} else {
			gotTxt.text = Common.Constant.CharName[bonus_code];
			gotImg.gameObject.SetActive(true);
			// bonus_code indexes the sprite array as well, so characterSprites has to follow
			// CharName order.
			gotImg.sprite = spriteCharsPrefab.GetComponent<CharacterSpriteHolders>().characterSprites[bonus_code];
			gotImg.GetComponent<CharGiftAnimator>().StartAnimate();
			
			PlaySoundChar();
		}
	}

	public void Flash() {
		flash.GetComponent<FlashingGiftController>().Flashing();
	}

	public void DoThunder() {
		// The thunder takes the chest's x position even in the statue branch.
		DoThunderOn(treasure.transform.position.x);

		if(Common.App.BONUS_TYPE == Common.Constant.BONUS_MONEY) {
			treasure.GetComponent<TreasureBox>().OpenBox();
			
			GenerateCoins(total_money);
		} else {
			statue.GetComponent<TreasureBox>().OpenBox();
			// The unlock and the avatar choice are written before updateUI, so the saved state
			// already holds the new character when the result screen appears.
			SaveData.hasUnlockedChar[bonus_code] = true;
			SaveData.currenChosenAvatar = bonus_code;
		}

		resultScrn.SetActive(true);

		updateUI();
		
	}

	void DoThunderOn(float positionChar) {
		Vector3 loc = thunder.transform.position;

		loc.x = positionChar;
		
		thunder.transform.position = loc;

		thunder.GetComponent<FlashingController>().Flashing();
	}

	protected void GenerateCoins(int totalCoinCreate) {
		Vector3 chestLoc = treasure.transform.position;

		// One coin object is created per unit of money, so the first-play gift of 500 instantiates
		// 500 coins.
		for(int i=0;i<totalCoinCreate;i++) {
			
			GameObject coin = Instantiate(prefabCoin);
			
			// Random.Range(0, 40) gives 0..39, and times 0.01 that is 0..0.39. Subtracting 0.2
			// spreads the coins from -0.2 to +0.19 around the chest x, 0.3 above it.
			float additionOffset = Random.Range(0, 40) * 0.01f;
			Vector3 posLoc = chestLoc;
			posLoc.x = chestLoc.x + additionOffset - 0.2f;
			posLoc.y = chestLoc.y + 0.3f;
			
			coin.transform.position = posLoc;
			// Every coin is aimed at the coin counter's position before Reset is called on its
			// controller.
			coin.GetComponent<CoinUpController>().tarLocation = targetCoin.transform.position;
			coin.GetComponent<CoinUpController>().Reset();
		}
	}

	/// <summary>
	/// Both sound methods require an AudioSource on this GameObject.
	/// </summary>
	public void PlaySoundCoin() {
		GetComponent<AudioSource>().PlayOneShot(coinSound);
	}
	
	public void PlaySoundChar() {
		GetComponent<AudioSource>().PlayOneShot(charSound);
	}
}
