// The game's two scenes, built in code from its own scripts as the Unity scenes would hold them.
// Art and sounds are blank placeholders with a name.
using System;
using System.Linq;
using Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Register hands Engine.Register one builder per scene name; none of these objects exists until a
/// builder runs, and Program.Launch loads "splash" first.
/// </summary>
public static class Scenes {
	public static void Register() {
		// The splash scene is one object carrying SplashLogo, which Program.Launch finds by type
		// in order to call LoadNextScene.
		Engine.Register("splash", () => new GameObject("SplashLogo", typeof(SplashLogo)));
		Engine.Register("main", BuildMain);
	}

	/// <summary>
	/// A null parent, as the root objects here pass, goes straight to SetParent.
	/// </summary>
	static GameObject Obj(string name, Transform parent, params Type[] components) {
		GameObject g = new GameObject(name, components);
		g.transform.SetParent(parent);
		return g;
	}

	/// <summary>
	/// RectTransform is put ahead of the given types, so Ui("CharHolder", null, Image,
	/// CharacterPicker) asks for RectTransform, Image and CharacterPicker in that order.
	/// </summary>
	static GameObject Ui(string name, Transform parent, params Type[] components) {
		return Obj(name, parent, components.Prepend(typeof(RectTransform)).ToArray());
	}

	/// <summary>
	/// SpriteRenderer goes first and gets a blank sprite named after the object, so show prints
	/// Art("ground", …) as ground [ground] renderer on, since the renderer starts enabled.
	/// </summary>
	static GameObject Art(string name, Transform parent, params Type[] components) {
		GameObject g = Obj(name, parent, components.Prepend(typeof(SpriteRenderer)).ToArray());
		g.GetComponent<SpriteRenderer>().sprite = Blank(name);
		return g;
	}

	/// <summary>
	/// With the default empty text, show still prints the label's text, as Name "".
	/// </summary>
	static Text Label(string name, Transform parent, string text = "") {
		Text label = Ui(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// A null sprite leaves the picture without brackets in show, because show finds neither an
	/// Image sprite nor a SpriteRenderer.
	/// </summary>
	static Image Picture(string name, Transform parent, Sprite sprite = null) {
		Image image = Ui(name, parent).AddComponent<Image>();
		image.sprite = sprite;
		return image;
	}

	/// <summary>
	/// Box("Treasure", …) starts by showing the Treasure sprite and gives its TreasureBox the
	/// sprites Treasure_open and Treasure_closed.
	/// </summary>
	static GameObject Box(string name, Transform parent) {
		GameObject g = Art(name, parent);
		TreasureBox box = g.AddComponent<TreasureBox>();
		box.treasureOpen = Blank(name + "_open");
		box.treasureClose = Blank(name + "_closed");
		return g;
	}

	static Sprite Blank(string name) { return new Sprite { name = name }; }

	/// <summary>
	/// Each call makes a new clip, so the three Clip("thunder") calls give three distinct clips
	/// that share a name.
	/// </summary>
	static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	static void BuildMain() {
		// prefabs, out of the scene
		GameObject sprites = new GameObject("CharacterSprites");
		// The lambda uses only the index, so the sprites are char0, char1 and so on, one for each
		// entry of Constant.CharName.
		sprites.AddComponent<CharacterSpriteHolders>().characterSprites = Constant.CharName.Select((n, i) => Blank("char" + i)).ToArray();
		Engine.Prefab(sprites);
		GameObject coin = Art("Coin", null, typeof(CoinUpController));
		Engine.Prefab(coin);
		// bgImg is the Image on the holder itself, and CharImage, Name and Tag are made as its
		// children.
		GameObject holder = Ui("CharHolder", null, typeof(Image), typeof(CharacterPicker));
		CharacterPicker picker = holder.GetComponent<CharacterPicker>();
		picker.bgImg = holder.GetComponent<Image>();
		picker.selectedBG = Blank("holder_selected");
		picker.unselectedBG = Blank("holder");
		picker.charImg = Picture("CharImage", holder.transform);
		picker.nameText = Label("Name", holder.transform);
		picker.tagText = Label("Tag", holder.transform);
		Engine.Prefab(holder);

		// Camera.main looks for an active object tagged MainCamera; at z -10, WorldToScreenPoint
		// gives objects at z 0 a depth of 10.
		GameObject cam = Obj("Main Camera", null, typeof(Camera));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		// The ground sits at y -3, one unit below the character's start at y -2.
		GameObject ground = Art("ground", null, typeof(Collider2D));
		ground.tag = "ground";
		ground.transform.position = new Vector3(0, -3, 0);

		// the services come first, so that the cloud save is connected when GameLoop loads the game
		Obj("AdHelper", null, typeof(AdHelper));
		Obj("BillingConnector", null, typeof(BillingConnector));
		Obj("PlayConnector", null, typeof(PlayConnector));

		GameObject body = Obj("Character", null, typeof(Rigidbody2D), typeof(AudioSource), typeof(Character));
		body.transform.position = new Vector3(0, -2, 0);
		// Gravity on this body is three times the Rigidbody2D default of 1.
		body.GetComponent<Rigidbody2D>().gravityScale = 3;
		Character character = body.GetComponent<Character>();
		character.spriteCharsPrefab = sprites;
		// CharImage gets a SpriteRenderer but, unlike the Art objects, no sprite, so show lists it
		// as renderer on with no brackets until a sprite is set.
		character.charImage = Obj("CharImage", body.transform, typeof(SpriteRenderer));
		character.charAnims = Art("CharAnims", body.transform, typeof(Animator));
		character.CharJumpSound = Clip("jump");
		character.CharStunSound = Clip("stun");
		character.CharBurnSound = Clip("burn");

		FlashingController flash = Art("Flash", null, typeof(AudioSource), typeof(FlashingController)).GetComponent<FlashingController>();
		flash.ThunderSound = Clip("thunder");
		GameObject thunder = Art("Thunder", null, typeof(Animator), typeof(Thunder));

		GameLoop loop = Obj("GameLoop", null, typeof(AudioSource), typeof(GameLoop)).GetComponent<GameLoop>();
		loop.flash = flash.transform;
		loop.character = body.transform;
		loop.thunder = thunder.transform;
		loop.spriteCharsPrefab = sprites;
		loop.buttonClick = Clip("button");
		loop.coinSound = Clip("coin");
		loop.foreGroundOb = Art("Foreground", null);

		// TitleUI is left out of the list at the end, so it is the only one of the loop's UI roots
		// that is active when main starts.
		loop.titleUI = Ui("TitleUI", null).transform;
		loop.chosenCharObject = Picture("ChosenChar", loop.titleUI).gameObject;

		loop.gameUI = Ui("GameUI", null).transform;
		loop.scoreText = Label("Score", loop.gameUI, "0");
		loop.totalCoinText = Label("Coins", loop.gameUI, "0");
		loop.jumpGoalText = Label("JumpGoal", loop.gameUI);
		loop.bonusObject = Picture("Bonus", loop.gameUI, Blank("bonus")).gameObject;
		CoinGenerator chest = Picture("Chest", loop.gameUI).gameObject.AddComponent<CoinGenerator>();
		chest.treasureClose = Blank("chest_closed");
		chest.treasureOpen = Blank("chest_open");
		chest.prefabCoin = coin;
		chest.targetCoin = loop.totalCoinText.gameObject;

		loop.tutorUI = Ui("TutorUI", null).transform;
		FlashingTutorialController prompt = Art("TutorialFlash", loop.tutorUI, typeof(AudioSource), typeof(FlashingTutorialController)).GetComponent<FlashingTutorialController>();
		prompt.ThunderSound = Clip("thunder");
		prompt.handObject = Art("Hand", loop.tutorUI);
		prompt.textTutorial = Label("TutorialText", loop.tutorUI, "Tap when the lightning flashes");
		prompt.textCongrats = Label("CongratsText", loop.tutorUI, "Well done!");
		loop.tutorUI2 = Ui("TutorUI2", null).transform;
		loop.tutorialObject = Ui("Tutorial", loop.tutorUI2, typeof(Animator));

		loop.pauseUI = Ui("PauseUI", null).transform;
		loop.GamePausedImage = Picture("GamePaused", loop.pauseUI, Blank("paused")).gameObject;
		loop.GamePausedCountText = Label("Countdown", loop.pauseUI);

		loop.resultUI = Ui("ResultUI", null).transform;
		loop.scoreResultText = Label("ResultScore", loop.resultUI);
		loop.highscoreResultText = Label("ResultHighscore", loop.resultUI);
		loop.newResult = Picture("NewHighscore", loop.resultUI, Blank("new")).transform;
		loop.spriteBtn = Picture("GiftButton", loop.resultUI);
		loop.buttonGift = loop.spriteBtn.gameObject;
		loop.SpecialGiftSprites = new[] { Blank("gift_coins"), Blank("gift_char"), Blank("gift_video") };

		loop.giftUI = Ui("GiftUI", null).transform;
		GiftController gift = Obj("Gift", loop.giftUI, typeof(AudioSource), typeof(GiftController)).GetComponent<GiftController>();
		// Art returns the GameObject, so the FlashingGiftController is fetched from it to set its
		// sound.
		gift.flash = Art("GiftFlash", loop.giftUI, typeof(AudioSource), typeof(FlashingGiftController));
		gift.flash.GetComponent<FlashingGiftController>().ThunderSound = Clip("thunder");
		gift.thunder = Art("GiftThunder", loop.giftUI, typeof(Animator), typeof(Thunder));
		gift.treasure = Box("Treasure", loop.giftUI);
		gift.statue = Box("Statue", loop.giftUI);
		gift.prefabCoin = coin;
		gift.spriteCharsPrefab = sprites;
		gift.coinSound = Clip("coin");
		gift.charSound = Clip("char");
		loop.giftUI2 = Ui("GiftUI2", null).transform;
		gift.resultScrn = Ui("GiftResult", loop.giftUI2);
		gift.gotTxt = Label("GotText", gift.resultScrn.transform);
		gift.gotImg = Picture("GotImage", gift.resultScrn.transform);
		gift.gotImg.gameObject.AddComponent<CharGiftAnimator>();
		gift.coinTxt = Label("GiftCoins", gift.resultScrn.transform);
		gift.targetCoin = gift.coinTxt.gameObject;

		// The ScrollRect and ScreenCharacter share one object, and Holder points at that same
		// ScrollRect.
		loop.charUI = Ui("CharUI", null, typeof(ScrollRect), typeof(ScreenCharacter)).transform;
		ScreenCharacter screen = loop.charUI.GetComponent<ScreenCharacter>();
		screen.Holder = loop.charUI.GetComponent<ScrollRect>();
		screen.charHolderParent = Ui("Content", loop.charUI);
		screen.charHolderPrefabs = holder;
		screen.charSpritesPrefabs = sprites;

		loop.adUI = Ui("AdUI", null).transform;
		// Buttons is made as a root object and is not in the list below, so it stays active.
		new GameObject("Buttons", typeof(ButtonProcessor));

		// GameLoop shows each screen, and the character, when it is due
		foreach (Transform ui in new[] { loop.character, loop.gameUI, loop.tutorUI, loop.tutorUI2, loop.pauseUI, loop.resultUI, loop.giftUI, loop.giftUI2, loop.charUI, loop.adUI }) {
			// Program.Find and show walk only active objects and skip the children of inactive
			// ones, so nothing under these roots can be clicked or printed until it is made
			// active.
			ui.gameObject.SetActive(false);
		}
	}
}
