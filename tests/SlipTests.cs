/*
 * Tests drive the game through Play helpers (launch, start a round, tap, click, wait) and then
 * check renderers, text, save data, played sounds and layout. Each test calls Play.Launch before
 * doing anything else.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SlipTests {
	[Fact]
	public void AFlashEndsWhenItsCountdownLandsOnZero() {
		Play.Launch();
		Play.StartRound();
		Play.TapOnFlash();
		Renderer flash = Play.Find("Flash").GetComponent<Renderer>();
		Renderer thunder = Play.Find("Thunder").GetComponent<Renderer>();
		Assert.True(flash.enabled && thunder.enabled);
		// Both renderers must be off after 0.3 seconds, so the flash's countdown has to reach zero
		// within that time.
		Play.Wait(0.3f);
		Assert.False(flash.enabled || thunder.enabled);
	}

	[Fact]
	public void TheChestThrowsTheCoinsCredited() {
		Play.Launch();
		Play.StartRound();
		// Five taps are checked three ways: the score text, the saved coin total, and five coin
		// clones at the root.
		for (int i = 0; i < 5; i++) Play.TapOnFlash();
		Assert.Equal("5", Play.Text("Score"));
		Assert.Equal(5, SaveData.totalCoin);
		Assert.Equal(5, Engine.Roots().Count(g => g.name == "Coin(Clone)"));
		Assert.Equal("chest_open", Play.Find("Chest").GetComponent<UnityEngine.UI.Image>().sprite.name);
	}

	[Fact]
	public void TheSoundButtonsTurnAllSoundOffAndOn() {
		Play.Launch();
		AudioSource sounds = Play.Find("GameLoop").GetComponent<AudioSource>();
		Play.Click("ButtonSoundOnListener");
		Play.Click("ButtonPlayListener");
		Assert.Empty(sounds.played);
		// After the sound-off button is processed, the next click must play exactly one sound.
		Common.ButtonProcessor.ProcessButton(Common.Constant.BUTTON_SOUNDOFF);
		Play.Click("ButtonGoToNextTutorial");
		Assert.Single(sounds.played);
	}

	[Fact]
	public void TheGiftButtonSlidesInOnTheResultScreen() {
		Play.Launch();
		Play.ToResult();
		RectTransform button = Play.Find("GiftButton").GetComponent<RectTransform>();
		// Just after the result screen appears, the button sits between -40 and 0. After 0.4
		// seconds it must rest at 95.
		Assert.InRange(button.anchoredPosition.y, -40f, 0f);
		Play.Wait(0.4f);
		Assert.Equal(95f, button.anchoredPosition.y);
	}
}
