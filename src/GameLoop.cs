/*
 * Runs a tap-timing game from a single scene controller. A status code picks which UI panels are
 * active, and Update advances only the parts that status allows. During play, a random timer fires
 * a flash that opens a timed input window. A grounded tap inside the window scores and closes it,
 * while a grounded tap outside it, or a window that lapses, stuns the character. Scored jumps
 * shorten later windows and count toward a coin bonus goal. The result screen updates the high
 * score and totals, saves them to PlayerPrefs and picks a gift button, and starting, retrying or
 * resuming from pause all pass through a countdown that starts at 3.
 */
using System.Linq;
using System.Text;

using UnityEngine;
using UnityEngine.UI;

using System;

using Common;

public class GameLoop : MonoBehaviour {
	/// <summary>
	/// Set in Awake. A second GameLoop destroys its own GameObject, so Instance keeps pointing at
	/// the first.
	/// </summary>
	private static GameLoop instance = null;
	public static GameLoop Instance { get { return instance; } }

	/// <summary>
	/// Values for curStatus that SetUI switches on. COUNTMENU has no case there, so entering it
	/// leaves the pause layout in place, and Update uses it only to run the resume countdown.
	/// </summary>
	private const int TITLEMENU 	= 0;
	private const int GAMEMENU 		= 1;
	private const int TUTORMENU		= 2;
	private const int PAUSEMENU		= 3;
	private const int RESULTMENU	= 4;
	private const int COUNTMENU		= 5;
	private const int GIFTMENU		= 6;
	private const int CHARMENU		= 7;

	/// <summary>
	/// Anchored y positions the gift button moves between on the result screen; SlideIn goes from
	/// DW to UP and SlideOut goes back.
	/// </summary>
	protected const float UP_SPECIAL_POS = 95f;
	protected const float DW_SPECIAL_POS = -40f;

	/// <summary>
	/// Values for slideInOut, which Update reads on the result screen to choose the slide step.
	/// </summary>
	protected const int NO_SLIDE 	= 0;
	protected const int SLIDE_IN 	= 1;
	protected const int SLIDE_OUT 	= 2;

	protected int countDownToResume = 3;

	/// <summary>
	/// Both timers count down in Time.deltaTime * Constant.SECOND units. nextFlashingTime schedules
	/// the next flash, and checkInputTime is the open input window, which is positive only while a
	/// tap can score.
	/// </summary>
	private float nextFlashingTime;
	private float checkInputTime;

	/// <summary>
	/// Result screens shown since launch, modulo 5.
	/// </summary>
	private int countResult;

	/// <summary>
	/// Progress of the score text pop from 0 to 1. Above 1 the animation is idle.
	/// </summary>
	protected float animationTimer = 1f;
	protected int curBonusJumpCoin = 5;

	private bool isDead;

	public Transform flash;
	public Transform character;
	public Transform thunder;

	public Text scoreText;
	public Text highscoreResultText;
	public Text scoreResultText;

	public Transform newResult;

	public Transform titleUI, gameUI, tutorUI, tutorUI2, pauseUI, resultUI, giftUI, giftUI2, charUI, adUI;

	private float lastClickTime;
	private int curStatus;

	public GameObject foreGroundOb;

	public AudioClip buttonClick;
	
	protected int score;
	protected DateTime startPlay;

	public GameObject chosenCharObject;
	public GameObject spriteCharsPrefab;

	public GameObject GamePausedImage;
	public Text GamePausedCountText;

	protected bool tutorShown;
	protected float prevTimeScale;
	protected float countDownTimer;

	/// <summary>
	/// Length given to each new input window, kept within Constant.TIMEFRAME and
	/// Constant.TIMEFRAMEMAX by FixCheckInputTime.
	/// </summary>
	protected float modifiedCheckInputTime;

	void Awake() {
		if (instance != null && instance!=this) {
			Destroy (gameObject);
			return;
		}
		instance = this;
	}

	// Use this for initialization
	void Start () {
		App.GetInstance ().main = this;
		App.startPlayTime = DateTime.Now;

		// LoadGame runs before InitCheckInputTime because the starting window length is derived
		// from the loaded high score.
		LoadGame ();

		InitCheckInputTime ();
		InitInterfaces ();
		BillingConnector.init ();
		foreGroundOb.SetActive (true);
		// Start of the current session span, which UpdateResultAndSave adds to longPlayed.
		startPlay = DateTime.Now;
		AdHelper.Instance.ShowBannerAd ();
	}

	void InitInterfaces() {
		curStatus = TITLEMENU;
		SetUI ();
	}

	private string FormatString(string text){
		string[] ss = text.Split(' ');
		string formated = string.Empty;
		for(int i=0;i<ss.Length;i++){
			string curS = ss [i].Trim();
			if (i == 0) {
				formated = ss [0];
			}
			if (i > 0) {
				formated = formated + " " + curS;
			}
		}
		return formated;
	}

	/// <summary>
	/// Writes all SaveData fields and flushes them with PlayerPrefs.Save before asking
	/// PlayConnector for a cloud save request.
	/// </summary>
	void SaveGame() {
		PlayerPrefs.SetInt ("highscore", SaveData.highscore);
		PlayerPrefs.SetInt ("hasRate", SaveData.hasRate);
		PlayerPrefs.SetInt ("totalCoin", SaveData.totalCoin);
		PlayerPrefs.SetInt ("totalJump", SaveData.totalJump);
		PlayerPrefs.SetString ("longPlayed", SaveData.longPlayed.ToString());
		PlayerPrefs.SetInt ("totalRepeat", SaveData.totalRepeat);
		PlayerPrefs.SetString ("hasUnlocked", SaveData.GetStringUnlocked ());

		PlayerPrefs.SetInt ("isFirstEverPlay", SaveData.isFirstEverPlay ? 1 : 0);

		PlayerPrefs.SetInt ("currentChosenChar", SaveData.currenChosenAvatar);
		PlayerPrefs.SetString ("lastGift", SaveData.lastGift.ToString());
		PlayerPrefs.SetString ("lastVideo", SaveData.lastVideo.ToString());

		PlayerPrefs.SetInt ("isShowAds", SaveData.showAds ? 1 : 0);

		PlayerPrefs.Save ();


		PlayConnector.Instance.ActionNewGameSaveRequest();
	}

	void LoadGame() {
		// The highscore key marks an existing local save. Without it, the fields are not read
		// locally, data is requested from the cloud and the window is set to its widest.
		if (PlayerPrefs.HasKey("highscore")) {
			SaveData.totalCoin = PlayerPrefs.GetInt ("totalCoin", 0);
			SaveData.totalJump = PlayerPrefs.GetInt ("totalJump", 0);
			SaveData.longPlayed = long.Parse(PlayerPrefs.GetString ("longPlayed", PlayerPrefs.GetInt ("longPlayed", 0).ToString()));
			SaveData.totalRepeat = PlayerPrefs.GetInt ("totalRepeat", 0);
			SaveData.ReadStringUnlocked (PlayerPrefs.GetString ("hasUnlocked", string.Empty));
			SaveData.isFirstEverPlay = PlayerPrefs.GetInt ("isFirstEverPlay", 0) == 0 ? false : true;


			SaveData.hasRate = PlayerPrefs.GetInt ("hasRate", 0);
			SaveData.highscore = PlayerPrefs.GetInt ("highscore", 0);
			SaveData.currenChosenAvatar = PlayerPrefs.GetInt ("currentChosenChar", 0);
			// lastGift and lastVideo are stored as strings because they hold DateTime ticks, which
			// do not fit in PlayerPrefs.SetInt; so is longPlayed, in milliseconds. A longPlayed
			// saved as an int is read through the GetInt default.
			SaveData.lastGift = long.Parse(PlayerPrefs.GetString ("lastGift", "0"));
			SaveData.lastVideo = long.Parse(PlayerPrefs.GetString ("lastVideo", "0"));

			SaveData.showAds = PlayerPrefs.GetInt ("isShowAds", 0) == 0 ? false : true;
		}else{
			Debug.Log ("Load Save game from cloud");
			PlayConnector.Instance.CheckAndLoadCloudData ();
			modifiedCheckInputTime = Constant.TIMEFRAMEMAX;
		}
	}

	public void OpenSaveUI(){
		PlayConnector.Instance.ShowLoadedSaveUI ();
	}
	public void OpenLeaderboard(){
		PlayConnector.Instance.showLeaderBoardUI ();
	}
	public void OpenAchievement(){
		PlayConnector.Instance.showAchievementsUI ();
	}

	/// <summary>
	/// Activates the panels for curStatus and hides the others. Only TITLEMENU and GAMEMENU touch
	/// the character object. GIFTMENU skips ResultUIShow because GiftUIShow(true) hides the result
	/// panel itself. COUNTMENU and unknown values change nothing.
	/// </summary>
	private void SetUI() {
		switch(curStatus) {
		case TITLEMENU:
			TitleUIShow (true);
			TutorUIShow(false);
			GameUIShow (false);
			character.gameObject.SetActive (false);
			PauseUIShow(false);
			ResultUIShow (false);
			GiftUIShow (false);
			CharUIShow (false);
			break;
		case TUTORMENU:
			TitleUIShow (false);
			TutorUIShow(true);
			GameUIShow (false);
			PauseUIShow(false);
			ResultUIShow (false);
			GiftUIShow (false);
			CharUIShow (false);
			break;
		case GAMEMENU:
			character.gameObject.SetActive (true);
			TitleUIShow (false);
			TutorUIShow(false);
			GameUIShow (true);
			PauseUIShow(false);
			ResultUIShow (false);
			GiftUIShow (false);
			CharUIShow (false);
			AdHelper.Instance.ShowTopBannerAd ();
			break;
		case PAUSEMENU:
			TitleUIShow (false);
			TutorUIShow(false);
			GameUIShow (true);
			PauseUIShow(true);
			ResultUIShow (false);
			GiftUIShow (false);
			CharUIShow (false);
			break;
		case RESULTMENU:
			TitleUIShow (false);
			TutorUIShow(false);
			GameUIShow (false);
			PauseUIShow(false);
			ResultUIShow (true);
			GiftUIShow (false);
			CharUIShow (false);
			break;
		case GIFTMENU:
			TitleUIShow (false);
			TutorUIShow(false);
			GameUIShow (false);
			PauseUIShow(false);
			GiftUIShow (true);
			CharUIShow (false);
			break;
		case CHARMENU:
			TitleUIShow (false);
			TutorUIShow(false);
			GameUIShow (false);
			PauseUIShow(false);
			ResultUIShow (false);
			GiftUIShow (false);
			CharUIShow (true);
			break;
		default:
			break;
		}
	}
		
	void TitleUIShow(bool show) {
		titleUI.gameObject.SetActive (show);
		if (show) {
			// SaveData.currenChosenAvatar indexes characterSprites, so it must be within that
			// array's bounds.
			chosenCharObject.GetComponent<Image> ().sprite = spriteCharsPrefab.GetComponent<CharacterSpriteHolders> ().characterSprites [SaveData.currenChosenAvatar];
		}
	}

	void TutorUIShow(bool show){
		tutorUI.gameObject.SetActive (show);
		tutorUI2.gameObject.SetActive (show);
	}

	void GameUIShow(bool show) {
		// The flash and thunder renderers are disabled on every call, whether show is true or
		// false, so a panel change never leaves them drawn.
		flash.GetComponent<Renderer> ().enabled = false;
		thunder.GetComponent<Renderer> ().enabled = false;
		gameUI.gameObject.SetActive (show);
	}

	void PauseUIShow(bool show) {
		pauseUI.gameObject.SetActive (show);
	}

	void ResultUIShow(bool show) {
		resultUI.gameObject.SetActive (show);
		// The 5th, 10th, 15th and later showings of the result panel trigger an interstitial and
		// reset the count to 0.
		if (show) {
			countResult++;
			if (countResult >= 5) {
				countResult = 0;
				AdHelper.Instance.ShowInterstitialAdAfterResult ();
			}
		}
	}

	void GiftUIShow(bool show) {
		giftUI.gameObject.SetActive (show);
		giftUI2.gameObject.SetActive (show);
		if (show) {
			resultUI.gameObject.SetActive (false);
			GiftController.Instance.AnimateGift ();
		}
	}

	void CharUIShow(bool show) {
		charUI.gameObject.SetActive (show);
		if (show) {
			ScreenCharacter.Instance.MoveSelection ();
		}
	}

	public void GoToTitle() {
		curStatus = TITLEMENU;
		SetUI ();
	}

	public void GoToTutorial(){
		curStatus = TUTORMENU;
		tutorShown = true;
		SetUI ();
	}

	public void GoToGame() {
		curStatus = GAMEMENU;
		SetUI ();
	}

	public void GoToPause() {
		curStatus = PAUSEMENU;
		SetUI ();
		GamePausedImage.SetActive (true);
		GamePausedCountText.text = string.Empty;

		// The current timeScale is stored before being frozen at 0, so ResumeGame can restore it.
		prevTimeScale = Time.timeScale;
		Time.timeScale = 0f;

		AdHelper.Instance.ShowInterstitialInPause ();
	}

	/// <summary>
	/// Ignored while a countdown is already running. From any status other than pause, it first
	/// builds the pause layout and records the timeScale, so StartTheGame and RetryGame can call it
	/// right after GoToGame. It then restores timeScale at once and leaves UpdateCountDown to
	/// return to GAMEMENU.
	/// </summary>
	public void ResumeGame() {
		if (curStatus == COUNTMENU) {
			return;
		}
		if (curStatus != PAUSEMENU) {
			curStatus = PAUSEMENU;
			SetUI ();
			GamePausedImage.SetActive (true);
			GamePausedCountText.text = string.Empty;
			prevTimeScale = Time.timeScale;
		}

		curStatus = COUNTMENU;
		countDownToResume = 3;
		GamePausedImage.SetActive (false);
		GamePausedCountText.text = countDownToResume.ToString();
		Time.timeScale = prevTimeScale;

	}

	/// <summary>
	/// Ticks once per whole second of scaled time. Starting from 3, the text shows 3, 2, 1 and 0,
	/// and the decrement below 0 switches to GAMEMENU, about four seconds after ResumeGame.
	/// </summary>
	protected void UpdateCountDown() {
		if (curStatus != COUNTMENU) {
			return;
		}
		countDownTimer += Time.deltaTime;
		if (countDownTimer >= 1f) {
			countDownToResume--;
			countDownTimer = 0f;
			if (countDownToResume < 0) {
				curStatus = GAMEMENU;
				SetUI ();
			} else {
				GamePausedCountText.text = countDownToResume.ToString();
			}
		}
	}

	public void GoToResult() {
		curStatus = RESULTMENU;
		SetUI ();

		// Results are saved before the gift is chosen, so the choice sees the updated coin total.
		UpdateResultAndSave ();

		buttonGift.SetActive (true);
		SlideIn ();
		// Checked in priority order: a character gift at 500 or more coins with a locked
		// character, then the first-play money gift, then a video gift 15 minutes after lastVideo,
		// then a session gift 10 minutes after lastGift. If none applies, the button stays hidden.
		if (SaveData.totalCoin >= 500 && SaveData.TotalLockedCharacter () > 0) {
			App.GIFT_TYPE = Constant.GIFT_CHAR;
			SetButtonGift (Constant.GIFT_CHAR);
			App.BONUS_TYPE = Constant.BONUS_CHAR;
		} else if(SaveData.isFirstEverPlay){
			App.GIFT_TYPE = Constant.GIFT_MONEY_FIRST;
			SetButtonGift (Constant.GIFT_MONEY_FIRST);
			App.BONUS_TYPE = Constant.BONUS_MONEY;
		}else if (CountVideoDiffTime()) {
			App.GIFT_TYPE = Constant.GIFT_VIDEO;
			SetButtonGift (Constant.GIFT_VIDEO);
			App.BONUS_TYPE = Constant.BONUS_MONEY;
		} else if (CountDiffTime()) {
			App.GIFT_TYPE = Constant.GIFT_MONEY_SESSION;
			SetButtonGift (Constant.GIFT_MONEY_SESSION);
			App.BONUS_TYPE = Constant.BONUS_MONEY;
		}else{
			buttonGift.SetActive (false);
		}
	}

	/// <summary>
	/// lastGift holds DateTime ticks. With the loader's default of 0, the difference is all of
	/// Now.Ticks, so the check passes.
	/// </summary>
	protected bool CountDiffTime(){
		long ticks = DateTime.Now.Ticks;
		long diff = ticks - SaveData.lastGift;
		TimeSpan ts = TimeSpan.FromTicks(diff);
		if (ts.TotalMinutes >= 10) {
			return true;
		}
		return false;
	}
	protected bool CountVideoDiffTime(){
		long ticks = DateTime.Now.Ticks;
		long diff = ticks - SaveData.lastVideo;
		TimeSpan ts = TimeSpan.FromTicks(diff);
		if (ts.TotalMinutes >= 15) {
			return true;
		}
		return false;
	}

	public void GoToCharacterPick() {
		curStatus = CHARMENU;
		SetUI ();
	}

	/// <summary>
	/// A video gift only starts the ad here, while other gifts open the gift screen at once. The
	/// character gift deducts the same 500 coins that GoToResult required.
	/// </summary>
	public void GoToGift() {
		if (App.GIFT_TYPE == Constant.GIFT_VIDEO) {
			AdHelper.Instance.ShowVideoAds ();
		} else {
			if (App.GIFT_TYPE == Constant.GIFT_CHAR) {
				SaveData.totalCoin -= 500;
			}
			RewardPlayer ();
		}
		buttonGift.SetActive (false);
	}

	public void RewardPlayer() {
		curStatus = GIFTMENU;
		SetUI ();
	}

	/// <summary>
	/// Restores the result panel directly instead of through SetUI, so ResultUIShow does not count
	/// another showing.
	/// </summary>
	public void CloseGift() {
		curStatus = RESULTMENU;
		resultUI.gameObject.SetActive (true);
		GiftUIShow (false);
	}

	protected void UpdateResultAndSave() {		
		newResult.gameObject.SetActive (ChangeHighscore ());
		SaveData.totalRepeat++;
		// The elapsed session time is added in milliseconds and startPlay is reset, so each span
		// is counted once.
		SaveData.longPlayed += (long)DateTime.Now.Subtract (startPlay).TotalMilliseconds;
		startPlay = DateTime.Now;
		scoreResultText.text = score.ToString ();
		highscoreResultText.text = SaveData.highscore.ToString ();

		SaveGame ();
	}

	public void RetryGame() {
		// Acts only after a stun and once the Character reports it can be revived. It then uses
		// the same GoToGame, ResetGame, ResumeGame order as StartTheGame.
		if (isDead && character.GetComponent<Character>().isReadyToRevive) {
			GoToGame ();
			ResetGame ();
			ResumeGame ();
		}
	}

	public void OpenRatePopup() {
		PlayConnector.Instance.GoToRateApp ();
		SaveData.hasRate = 1;
		SaveGame ();
	}
	private void OnRatePopUpClose(){
	}

	public void ChangeSound(bool on) {
		AudioListener.volume = on ? 1f : 0f;
	}

	void CheckDeviceButton() {
		if(Input.GetKeyDown(KeyCode.Escape)){
			// The Escape key, which is the device back button on Android, quits in any status.
			Application.Quit();
		}
	}

	// Update is called once per frame
	void Update () {
		CheckDeviceButton ();
		UpdateCoinTexts ();
		// The tutorial and countdown end the frame early, and the result screen only animates the
		// gift button. The steps after this run only during live play while the character is not
		// stunned.
		if (curStatus == TUTORMENU) {
			return;
		}

		if (curStatus == COUNTMENU) {
			UpdateCountDown ();
			return;
		}

		if (curStatus == RESULTMENU) {
			if (slideInOut != NO_SLIDE) {
				if (slideInOut == SLIDE_IN) {
					UpdateButtonSlideIn ();
				} else {
					UpdateButtonSlideOut ();
				}
			}
		}

		if (curStatus != GAMEMENU) {
			return;
		}

		if (isDead)
			return;

		float deltaTime = Time.deltaTime * Constant.SECOND;

		// When the flash timer expires, the flash opens the window at its current length and the
		// next flash is scheduled 0.8 to 2.5 seconds away.
		if (nextFlashingTime > 0f) {
			nextFlashingTime -= deltaTime;
			if (nextFlashingTime <= 0f) {
				checkInputTime = modifiedCheckInputTime;
				DoFlashing ();
				RandomNextFlash ();
			}
		}

		// A window that runs out untapped stuns the character. The next window is first widened by
		// 10, or by 50 when nothing was scored, and then clamped.
		if (checkInputTime > 0) {
			checkInputTime -= deltaTime;
			if (checkInputTime <= 0) {
				modifiedCheckInputTime += 10f;
				if (score == 0) {
					modifiedCheckInputTime += 40f;
				}
				FixCheckInputTime();
				StunCharacter ();
			}
		}

		UpdateShowBonus ();

		AnimateJumpIncrease ();

		CheckPlayerTapOnScreen ();
	}

	protected void InitCheckInputTime(){
		// Starts halfway between the bounds, minus the high score rounded down to tens. highscore
		// / 10 is integer division, so a high score of 47 subtracts 40.
		modifiedCheckInputTime = Constant.TIMEFRAME + (Constant.TIMEFRAMEMAX - Constant.TIMEFRAME) / 2f;
		modifiedCheckInputTime -= Mathf.Round (SaveData.highscore / 10) * 10f;
		FixCheckInputTime ();
	}

	protected void FixCheckInputTime() {
		if(modifiedCheckInputTime < Constant.TIMEFRAME){
			modifiedCheckInputTime = Constant.TIMEFRAME;
		}
		if (modifiedCheckInputTime > Constant.TIMEFRAMEMAX) {
			modifiedCheckInputTime = Constant.TIMEFRAMEMAX;
		}
	}

	/// <summary>
	/// Taps at world y above 0.7 are ignored, and airborne taps do nothing. A grounded tap always
	/// jumps. Inside the window it scores and sets checkInputTime to 0, so one flash yields at most
	/// one point. Outside the window it flashes and stuns.
	/// </summary>
	public void CheckPlayerTapOnScreen() {
		if (!isDead && Input.GetMouseButtonDown(0)) {
			Vector3 tapPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			if (tapPos.y > 0.7f) {
				return;
			}
			Character player = character.GetComponent<Character> ();
			if (player.isGrounded) {
				player.DoJump ();
				if (checkInputTime > 0) {
					score++;
					IncreaseJump ();
					// Achievements are reported only at these exact scores.
					if (score == 20 || score == 50 || score == 100 || score == 200 || score == 500) {
						PlayConnector.Instance.reportAchievement (score);
					}
					DoThunderOn (character.transform.position.x);
					checkInputTime = 0;
				} else {
					DoFlashing ();
					StunCharacter ();
				}
			}
		}
	}

	protected int curTotalJump;
	protected int curJumpGoal = 5;

	public AudioClip coinSound;
	/// <summary>
	/// Each scored jump shortens the window by 5, and reaching the goal shortens it by 20 more,
	/// with a clamp after each step.
	/// </summary>
	protected void IncreaseJump(){
		curTotalJump++;
		SaveData.totalJump++;
		modifiedCheckInputTime -= 5f;
		FixCheckInputTime ();

		PlayConnector.Instance.incrementAchievementJump ();

		if (curTotalJump >= curJumpGoal) {
			modifiedCheckInputTime -= 20f;
			FixCheckInputTime ();
			curTotalJump = 0;
			// Goals grow 5, 6, 7… jumps, and the payout grows 5, 7, 9… coins. OpenBox receives the
			// amount credited, before it is increased for the next goal.
			SaveData.totalCoin += curBonusJumpCoin;

			curJumpGoal++;
			bonusObject.SetActive (true);
			showBonus = true;
			showBonusTime = 0f;

			CoinGenerator.Instance.OpenBox (curBonusJumpCoin);
			curBonusJumpCoin += 2;
		}

		// Restarts the score pop that AnimateJumpIncrease plays.
		animationTimer = 0f;

		UpdateTexts ();
	}

	/// <summary>
	/// Scales the score text from 1.5x down to 1x over half a second of scaled time.
	/// </summary>
	protected void AnimateJumpIncrease(){
		if (animationTimer > 1) {
			return;
		}
		animationTimer += Time.deltaTime * 2;
		scoreText.transform.localScale = Vector3.Lerp (Vector3.one * 1.5f, Vector3.one, animationTimer);
	}

	public GameObject colliderInput;
	public GameObject bonusObject;
	protected bool showBonus;
	protected float showBonusTime;
	
	/// <summary>
	/// Hides the bonus object one second after IncreaseJump shows it.
	/// </summary>
	protected void UpdateShowBonus(){
		if (!showBonus) {
			return;
		}
		showBonusTime += Time.deltaTime;
		if (showBonusTime >= 1f) {
			showBonus = false;
			bonusObject.SetActive (false);
		}
	}

	/// <summary>
	/// Screen width times 0.016, or 0.024 when an accelerometer is present, truncated, with a
	/// minimum of 5. For example, a width of 1080 with an accelerometer gives 25, from 25.92.
	/// </summary>
	public static int GetSizeFromResolution(){
		int startSize = (int)(Screen.width*0.016);
		if (SystemInfo.supportsAccelerometer) {
			startSize = (int)(Screen.width * 0.024);
		}
		if (startSize < 5) {
			startSize = 5;
		}
		return startSize;
	}

	void StunCharacter() {
		DoThunderOn (character.transform.position.x);
		character.GetComponent<Character> ().GetStunned ();
		// isDead is the stun flag. It stops gameplay in Update and tap handling until ResetGame
		// clears it.
		isDead = true;

	}

	void ShowClickTime() {
		Debug.Log (Time.time - lastClickTime);
		lastClickTime = Time.time;
	}

	bool ChangeHighscore() {
		// Only a strictly greater score counts. A tie neither replaces the high score nor submits
		// it.
		if (score > SaveData.highscore) {
			SaveData.highscore = score;
			PlayConnector.Instance.submitScore (score);
			return true;
		}
		return false;
	}

	void ResetGame() {
		if (isDead) {
			character.GetComponent<Character> ().GetRevived ();
		}
		score = 0;
		isDead = false;
		// The first flash comes 0.3 to 0.8 seconds in, and bonus progress returns to a 5-jump goal
		// and a 5-coin payout.
		nextFlashingTime = UnityEngine.Random.Range (0.3f * Constant.SECOND, 0.8f * Constant.SECOND);
		
		curTotalJump = 0;
		curJumpGoal = 5;
		curBonusJumpCoin = 5;
		UpdateTexts ();

		bonusObject.SetActive (false);		
	}

	public Text totalCoinText, jumpGoalText;
	protected void UpdateTexts() {
		scoreText.text = score.ToString ();
		// For example, a goal of 5 with 2 jumps done shows "3 more jump till".
		int moreToGo = curJumpGoal - curTotalJump;
		jumpGoalText.text = moreToGo.ToString () + " more jump till";
	}

	protected void UpdateCoinTexts(){
		totalCoinText.text = SaveData.totalCoin.ToString();
	}

	void RandomNextFlash() {
		nextFlashingTime = UnityEngine.Random.Range (0.8f * Constant.SECOND, 2.5f * Constant.SECOND);
	}

	void DoFlashing() {
		flash.GetComponent<FlashingController> ().Flashing ();
	}

	void DoThunderOn(float positionChar) {
		Vector3 pos = thunder.transform.position;
		pos.x = positionChar;
		thunder.transform.position = pos;
		thunder.GetComponent<FlashingController> ().Flashing ();
	}

	public void PlaySoundCoin(){
		GetComponent<AudioSource> ().PlayOneShot (coinSound);
	}

	/* --------------------- BONUS SECTION -------------------- */
	public Text coinResultText;
	public GameObject buttonGift;

	protected float slideTimer;
	protected byte slideInOut;

	protected void SlideIn() {
		slideInOut = SLIDE_IN;
		slideTimer = 0;
	}

	protected void SlideOut() {
		slideInOut = SLIDE_OUT;
		slideTimer = 0;
	}

	public Image spriteBtn;
	public Sprite[] SpecialGiftSprites;

	/// <summary>
	/// Uses sprite 0 for both money gifts, 1 for the character gift and 2 for the video gift, so
	/// SpecialGiftSprites needs at least three entries. Other codes leave the sprite unchanged.
	/// </summary>
	public void SetButtonGift(int giftcode) {
		switch (giftcode) {
		case Constant.GIFT_MONEY_FIRST:
		case Constant.GIFT_MONEY_SESSION:
			spriteBtn.sprite = SpecialGiftSprites [0];
			break;
		case Constant.GIFT_CHAR:
			spriteBtn.sprite = SpecialGiftSprites [1];
			break;
		case Constant.GIFT_VIDEO:
			spriteBtn.sprite = SpecialGiftSprites [2];
			break;
		}
	}

	protected void UpdateButtonSlideIn() {
		// The timer grows 3 per second, so the slide takes about a third of a second. Mathf.Lerp
		// clamps t, so the last frame lands exactly on UP_SPECIAL_POS.
		slideTimer += Time.deltaTime * 3;
		Vector2 pos = buttonGift.GetComponent<RectTransform> ().anchoredPosition;
		pos.y = Mathf.Lerp (DW_SPECIAL_POS, UP_SPECIAL_POS, slideTimer);
		buttonGift.GetComponent<RectTransform> ().anchoredPosition = pos;
		if (slideTimer >= 1f) {
			slideInOut = NO_SLIDE;
		}
	}

	protected void UpdateButtonSlideOut() {
		// Grows 4 per second, so the slide out takes about a quarter of a second.
		slideTimer += Time.deltaTime * 4;
		Vector2 pos = buttonGift.GetComponent<RectTransform> ().anchoredPosition;
		pos.y = Mathf.Lerp (UP_SPECIAL_POS, DW_SPECIAL_POS, slideTimer);
		buttonGift.GetComponent<RectTransform> ().anchoredPosition = pos;
		if (slideTimer >= 1f) {
			slideInOut = NO_SLIDE;
		}
	}


	/*------------------ NEW TUTORIAL SECTION ---------*/
	protected int tutorialNum;
	public GameObject tutorialObject;

	/// <summary>
	/// Each call fires the next Animator trigger, and the third call starts the game. tutorialNum
	/// is not reset here, so any later call goes straight to StartTheGame.
	/// </summary>
	public void GoToNextTutorial(){
		switch(tutorialNum){
		case 0:
			tutorialObject.GetComponent<Animator> ().SetTrigger ("goToFlash");
			break;
		case 1:
			tutorialObject.GetComponent<Animator> ().SetTrigger ("goToTap");
			break;
		case 2:
			tutorialObject.GetComponent<Animator> ().SetTrigger ("goToFirst");
			break;
		}
		tutorialNum++;
		if (tutorialNum > 2) {
			StartTheGame ();
		}
	}

	public void StartTheGame(){
		GoToGame ();
		ResetGame ();
		ResumeGame ();
	}

	public void PlaySoundButton(){
		GetComponent<AudioSource> ().PlayOneShot (buttonClick);
	}
}
