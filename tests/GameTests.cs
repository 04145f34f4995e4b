/*
 * Plays the whole game through the Play helpers: launch and title, tutorial, taps timed on the
 * thunder flash, stun and burn to the result screen, pause and countdown, the gift, retry,
 * character picking, the cloud snapshot and quitting. Each test starts on a fresh engine and data
 * folder. It runs frames through Play.Until and Play.Wait and reads the outcome from scene
 * objects, SaveData statics, files under Engine.DataDir or the captured console.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests {
	[Fact]
	public void LaunchShowsTheTitleWithTheChosenAvatar() {
		Play.Fresh();
		// The prefs are written before Program.Launch so that the launch reads them.
		PlayerPrefs.SetInt("highscore", 7);
		PlayerPrefs.SetInt("currentChosenChar", 3);
		Program.Launch();
		Assert.Equal("main", Application.loadedLevelName);
		Assert.Equal("char3", Play.Find("ChosenChar").GetComponent<Image>().sprite.name);
		Assert.Null(Play.Find("GameUI"));
		Assert.Equal(7, SaveData.highscore);
	}

	[Fact]
	public void TutorialStepsLeadToTheGame() {
		Play.Launch();
		Play.Click("ButtonPlayListener");
		Assert.NotNull(Play.Find("TutorialText"));
		FlashingTutorialController prompt = FlashingTutorialController.Instance;
		Play.Until(prompt.IsFlashing);
		Play.Wait(0.4f);
		Assert.False(prompt.IsFlashing());
		Animator tutorial = Play.Find("Tutorial").GetComponent<Animator>();
		for (int i = 0; i < 3; i++) Play.Click("ButtonGoToNextTutorial");
		// The three clicks are expected to fire these animator triggers in order, then close the
		// tutorial into the countdown.
		Assert.Equal(new[] { "goToFlash", "goToTap", "goToFirst" }, tutorial.triggers);
		Assert.Null(Play.Find("TutorUI"));
		Assert.Equal("3", Play.Text("Countdown"));
		Play.Until(() => Play.Find("PauseUI") == null);
		Assert.NotNull(Play.Find("Character"));
	}

	[Fact]
	public void ATapInTheWindowScoresAndATapOutsideStuns() {
		Play.Launch();
		Play.StartRound();
		Play.TapOnFlash();
		Assert.Equal("1", Play.Text("Score"));
		// By 0.6 s after the flash the scoring window is expected to be over, so this tap falls
		// outside it.
		Play.Wait(0.6f);
		Play.Tap();
		Assert.Equal("1", Play.Text("Score"));
		Assert.Contains("Stun", Play.Find("CharAnims").GetComponent<Animator>().triggers);
	}

	[Fact]
	public void AStunnedCharacterBurnsAndTheResultIsSaved() {
		Play.Launch();
		Play.StartRound();
		Play.TapOnFlash();
		Play.Until(() => Play.Find("ResultUI") != null);
		Assert.Contains("Burned", Play.Find("CharAnims").GetComponent<Animator>().triggers);
		Assert.Equal("1", Play.Text("ResultScore"));
		Assert.Equal("1", Play.Text("ResultHighscore"));
		Assert.NotNull(Play.Find("NewHighscore"));
		// Single() fails unless exactly one snapshot is in the folder, which Fresh made new for
		// this test.
		string snapshot = Directory.GetFiles(Engine.DataDir, "*.snapshot").Single();
		Assert.StartsWith("1|", File.ReadAllText(snapshot));
		// keepData leaves GAME_DATA_DIR on the same folder while the statics reset, so the
		// highscore can only come back from what the round saved.
		Play.Fresh(keepData: true);
		Assert.Equal(1, PlayerPrefs.GetInt("highscore"));
	}

	[Fact]
	public void PauseFreezesAndResumeCountsDownBeforePlayGoesOn() {
		Play.Launch();
		Play.StartRound();
		Play.Click("ButtonPauseListener");
		Assert.NotNull(Play.Find("GamePaused"));
		// While paused, five seconds of waiting changes nothing.
		Play.Wait(5f);
		Assert.NotNull(Play.Find("PauseUI"));
		Play.Click("ButtonResumeListener");
		Assert.Null(Play.Find("GamePaused"));
		Assert.Equal("3", Play.Text("Countdown"));
		// After 1.1 s the countdown is expected to have gone from 3 to 2, one step per second.
		Play.Wait(1.1f);
		Assert.Equal("2", Play.Text("Countdown"));
		Play.Until(() => Play.Find("PauseUI") == null);
		Play.TapOnFlash();
		Assert.Equal("1", Play.Text("Score"));
	}

	[Fact]
	public void TheFirstPlayGiftAddsItsCoins() {
		Play.Launch();
		Play.ToResult();
		Assert.Equal("gift_coins", Play.Find("GiftButton").GetComponent<Image>().sprite.name);
		Play.Click("ButtonGiftListener");
		Play.Wait(1.5f);
		Assert.Equal("500 coins", Play.Text("GotText"));
		Assert.Equal(500, SaveData.totalCoin);
		Assert.False(SaveData.isFirstEverPlay);
		Assert.Equal("Treasure_open", Play.Find("Treasure").GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void RetryStartsANewRound() {
		Play.Launch();
		Play.ToResult();
		Play.Click("ButtonRetryListener");
		Assert.Null(Play.Find("ResultUI"));
		Assert.Equal("3", Play.Text("Countdown"));
		Play.Until(() => Play.Find("PauseUI") == null);
		Assert.NotNull(Play.Find("CharImage"));
		Play.TapOnFlash();
		Assert.Equal("1", Play.Text("Score"));
	}

	[Fact]
	public void PickingAnUnlockedCharacterSetsItAndALockedOneIsAnsweredUnpaid() {
		Play.Launch();
		SaveData.hasUnlockedChar[2] = true;
		Play.Click("ButtonCharacterListener");
		// Exactly 85 holders are expected, one for each character index from 0 to 84.
		Assert.Equal(85, Enumerable.Range(0, 100).Count(i => Play.Find("CharHolder(Clone)", i) != null));
		Program.Click("CharHolder(Clone)", "ButtonPickListener", 2);
		Assert.Equal(2, SaveData.currenChosenAvatar);
		Assert.Equal("PICKED", Play.Find("Tag", 2).GetComponent<Text>().text);
		Assert.Equal("PICK ME!", Play.Find("Tag", 0).GetComponent<Text>().text);
		Program.Click("CharHolder(Clone)", "ButtonPickListener", 5);
		// A locked character with no paid sku is expected to fail its purchase and stay locked.
		Assert.Contains("Product Purchase Failed!", Play.Log.ToString());
		Assert.False(SaveData.hasUnlockedChar[5]);
		Play.Click("ButtonBackToTitleListener");
		Assert.Equal("char2", Play.Find("ChosenChar").GetComponent<Image>().sprite.name);
		Play.StartRound();
		Assert.Equal("char2", Play.Find("CharImage").GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void WithNoLocalSaveLaunchReadsTheCloudSnapshot() {
		Play.Launch();
		SaveData.totalCoin = 321;
		Play.Click("ButtonRateListener");
		// With the prefs file gone, only the cloud snapshot saved by the rate click is left for
		// the next launch to read from.
		File.Delete(Path.Combine(Engine.DataDir, "playerprefs.txt"));
		Play.Fresh(keepData: true);
		Program.Launch();
		Assert.Equal(321, SaveData.totalCoin);
		Assert.Equal(1, SaveData.hasRate);
	}

	[Fact]
	public void EscapeQuits() {
		Play.Launch();
		// The show command after Escape is expected to print nothing: no Main Camera line appears
		// once the game has quit.
		Program.Run(new StringReader("key Escape\nshow\n"));
		Assert.True(Engine.quit);
		Assert.DoesNotContain("Main Camera", Play.Log.ToString());
	}
}
