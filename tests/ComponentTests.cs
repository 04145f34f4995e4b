/*
 * Checks single game components on their own, each test on reset statics: sprite buttons and click
 * actions reached through SendMessage, label and status text, screen placement and scaling against
 * a camera, an inset scaler, the ad helper, and the billing and cloud paths. Play.Fresh or
 * Play.Launch starts every test, and results are read from components, from SaveData or from the
 * console output captured in Play.Log.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ComponentTests {
	/// <summary>
	/// The tag is MainCamera and the camera sits at z -10; the placement and scaling tests below
	/// make one before they place or measure anything.
	/// </summary>
	static GameObject Camera() {
		GameObject cam = new GameObject("Main Camera", typeof(Camera));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		return cam;
	}

	[Fact]
	public void SpriteButtonShowsItsSpritesAndDispatchesItsType() {
		Play.Launch();
		GameObject g = new GameObject("Pause", typeof(SpriteRenderer));
		SpriteButton button = g.AddComponent<SpriteButton>();
		button.type = Common.Constant.BUTTON_PAUSE;
		button.onDown = new Sprite { name = "down" };
		button.onUp = new Sprite { name = "up" };
		// Sends Start to the newly added button before any click.
		Engine.Frame();
		g.SendMessage("OnMouseDown");
		Assert.Equal("down", g.GetComponent<SpriteRenderer>().sprite.name);
		g.SendMessage("OnMouseUp");
		Assert.Equal("up", g.GetComponent<SpriteRenderer>().sprite.name);
		// Pause sets timeScale to 0, so from here on Engine.Frame advances Time.time by STEP * 0 =
		// 0 each frame.
		Assert.Equal(0f, Time.timeScale);
		Assert.NotNull(Play.Find("PauseUI"));
		// A type number with no case of its own is expected to be logged as push button followed
		// by that number.
		button.type = 99;
		g.SendMessage("OnMouseUp");
		Assert.Contains("push button99", Play.Log.ToString());
	}

	static T Clickable<T>(string name) where T : SAOnClickAction {
		// OnMouseUp sent to this object reaches each MonoBehaviour on it, so the
		// DefaultPreviewButton and the action both receive it.
		GameObject g = new GameObject(name, typeof(DefaultPreviewButton));
		return g.AddComponent<T>();
	}

	[Fact]
	public void ClickActionsOpenAUrlSendAMessageAndLoadAScene() {
		Play.Fresh();
		// The level scene builds a single LevelObject, so after a load or a restart there is
		// exactly one to find.
		Engine.Register("level", () => new GameObject("LevelObject"));
		Clickable<SAOpenUrlOnClick>("Url").url = "https://example.com/more";
		Play.Find("Url").SendMessage("OnMouseUp");
		Assert.Contains("OpenURL: https://example.com/more", Play.Log.ToString());

		GameObject chest = new GameObject("Chest", typeof(SpriteRenderer), typeof(TreasureBox));
		chest.GetComponent<TreasureBox>().treasureOpen = new Sprite { name = "open" };
		SASendMessageOnClick send = Clickable<SASendMessageOnClick>("Send");
		send.Reciver = chest;
		send.MethodName = "OpenBox";
		send.gameObject.SendMessage("OnMouseUp");
		Assert.Equal("open", chest.GetComponent<SpriteRenderer>().sprite.name);
		send.MethodName = "NoSuchMethod";
		send.gameObject.SendMessage("OnMouseUp");
		// SendMessage logs its missing-receiver line only with RequireReceiver, so an unknown
		// method name leaving no such line shows the action does not send with RequireReceiver.
		Assert.DoesNotContain("no receiver", Play.Log.ToString());

		Clickable<SALoadedSceneOnClick>("Load").levelName = "level";
		Play.Find("Load").SendMessage("OnMouseUp");
		Assert.Equal("level", Application.loadedLevelName);
		// Load kills every root not kept by DontDestroyOnLoad, so the Url button made earlier is
		// gone.
		Assert.Null(Play.Find("Url"));
		GameObject first = Play.Find("LevelObject");
		SALevelLoader loader = SA_Singleton<SALevelLoader>.instance;
		loader.Restart();
		// This holds because the overloaded == treats a destroyed object as null; Assert.Null
		// checks the plain reference and would fail here.
		Assert.True(first == null);
		Assert.NotNull(Play.Find("LevelObject"));
		// The loader outlives the restart as the same instance, so it is kept across loads.
		Assert.Same(loader, SA_Singleton<SALevelLoader>.instance);
	}

	[Fact]
	public void LabelStatusBarAndTextureHoldTheirValues() {
		Play.Fresh();
		GameObject label = new GameObject("Label", typeof(SA_Label));
		new GameObject("Front", typeof(TextMesh)).transform.SetParent(label.transform);
		new GameObject("Shade", typeof(TextMesh)).transform.SetParent(label.transform);
		label.GetComponent<SA_Label>().text = "Hello";
		Assert.Equal("Hello", label.GetComponent<SA_Label>().text);
		// Each TextMesh child is expected to carry the label's text.
		Assert.All(label.GetComponentsInChildren<TextMesh>(), t => Assert.Equal("Hello", t.text));

		SA_StatusBar.text = "nobody";
		// With no status bar in the scene yet, the static text is expected to keep nothing and
		// read back empty.
		Assert.Equal("", SA_StatusBar.text);
		SA_StatusBar bar = new GameObject("Bar", typeof(SA_StatusBar)).GetComponent<SA_StatusBar>();
		bar.title = new GameObject("Title", typeof(TextMesh)).GetComponent<TextMesh>();
		bar.shadow = new GameObject("Shadow", typeof(TextMesh)).GetComponent<TextMesh>();
		SA_StatusBar.text = "Ready";
		Assert.Equal("Ready", SA_StatusBar.text);
		Assert.Equal("Ready", bar.shadow.text);

		GameObject picture = new GameObject("Picture", typeof(SpriteRenderer));
		Material shared = picture.GetComponent<Renderer>().material;
		SA_Texture texture = picture.AddComponent<SA_Texture>();
		Texture image = new Texture();
		texture.texture = image;
		Assert.Same(image, texture.texture);
		// Setting a texture is expected to give the renderer a material of its own, leaving the
		// shared one untouched and without a main texture.
		Assert.NotSame(shared, picture.GetComponent<Renderer>().material);
		Assert.Null(shared.mainTexture);
	}

	[Fact]
	public void ScreenPlacementPutsAnObjectAtACornerWithAnOffset() {
		Play.Fresh();
		Camera();
		GameObject g = new GameObject("Placed");
		g.transform.position = new Vector3(1, 1, 2);
		g.ScreenPlacement(ScreenPosition.UpperLeft, new Vector2(48, 80));
		Vector3 p = g.transform.position;
		Assert.Equal(-2.4f, p.x, 3);
		Assert.Equal(4f, p.y, 3);
		Assert.Equal(2f, p.z, 3);
		g.transform.ScreenPlacement(ScreenPosition.LowerRight);
		Assert.Equal(3f, g.transform.position.x, 3);
		Assert.Equal(-5f, g.transform.position.y, 3);
	}

	[Fact]
	public void XScaleModifayerScalesToAPercentOfScreenWidth() {
		Play.Fresh();
		Camera();
		GameObject g = new GameObject("Wide", typeof(SpriteRenderer), typeof(XScaleModifayer));
		// The constructor wakes the object and Start waits for a frame, so at this point only
		// Awake has run, and the width is expected to be set by then.
		Assert.Equal(48f, PreviewScreenUtil.getObjectBounds(g).width, 3);
		GameObject small = new GameObject("Small", typeof(SpriteRenderer));
		small.transform.localScale = Vector3.one * 0.25f;
		// The object is inactive when the modifier is added, so its Awake is put off until
		// SetActive(true), after scaleDownOnly has been set; the 0.25 scale is then expected to
		// stay.
		small.SetActive(false);
		small.AddComponent<XScaleModifayer>().scaleDownOnly = true;
		small.SetActive(true);
		Engine.Frame();
		Assert.Equal(0.25f, small.transform.localScale.x, 3);
	}

	[Fact]
	public void CustomUIScalesItsInsetByWholeMultiplesOf320Pixels() {
		Play.Fresh();
		// At 700 pixels, 320 fits two whole times (700 / 320 = 2.19), so the inset's size of 10 by
		// 20 is expected to double to 20 by 40 while its position stays at 5, 6.
		Screen.width = 700;
		GameObject g = new GameObject("Inset", typeof(GUITexture), typeof(CustomUI));
		g.GetComponent<GUITexture>().pixelInset = new Rect(5, 6, 10, 20);
		Engine.Frame();
		Rect inset = g.GetComponent<GUITexture>().pixelInset;
		Assert.Equal(new Rect(5, 6, 20, 40), inset);
	}

	[Fact]
	public void AdHelperShowsNoAdOnceAdsAreOffAndTheVideoRewards() {
		Play.Launch();
		AdHelper.Instance.ShowInterstitialAdBeforeClose();
		AdHelper.Instance.ShowMoreGames();
		Assert.Contains("interstitial gameexit", Play.Log.ToString());
		Assert.Contains("link to moregame", Play.Log.ToString());
		// With ads off, none of the three show calls below is expected to write anything, but
		// closing the banner still logs.
		SaveData.showAds = false;
		Play.Log.GetStringBuilder().Clear();
		AdHelper.Instance.ShowInterstitialAdBeforeClose();
		AdHelper.Instance.ShowInterstitialInPause();
		AdHelper.Instance.ShowBannerAd();
		Assert.Equal("", Play.Log.ToString());
		AdHelper.Instance.CloseBannerAd();
		Assert.Contains("banner closed", Play.Log.ToString());
		// The rewarded video still gives its reward: the gift screen opens.
		AdHelper.Instance.ShowVideoAds();
		Assert.NotNull(Play.Find("GiftUI"));
	}

	[Fact]
	public void ACloudLoadThatNoLocalSaveAskedForChangesNothing() {
		Play.Launch();
		SaveData.totalCoin = 50;
		Play.Click("ButtonRateListener");
		SaveData.totalCoin = 10;
		// The connection brings a cloud load that no local save asked for; the log shows
		// update?False, and the 10 coins set after the rate click are expected to stay.
		SA_Singleton<GooglePlayConnection>.Instance.Connect();
		Assert.Contains("update?False", Play.Log.ToString());
		Assert.Equal(10, SaveData.totalCoin);
	}

	[Fact]
	public void PaidSkusUnlockACharacterAndRemoveAds() {
		Play.Launch();
		// The sku is marked as already bought, so picking character 3 is expected to unlock it
		// instead of failing, and to switch ads off as well.
		AndroidInAppPurchaseManager.MarkPaidForTest("unlock_char_ld4");
		Play.Click("ButtonCharacterListener");
		Program.Click("CharHolder(Clone)", "ButtonPickListener", 3);
		Assert.True(SaveData.hasUnlockedChar[3]);
		Assert.False(SaveData.showAds);
		Assert.Equal("PICK ME!", Play.Find("Tag", 3).GetComponent<UnityEngine.UI.Text>().text);

		Play.Fresh();
		// A paid remove-ads sku found at launch is expected to switch ads off before any banner is
		// shown.
		AndroidInAppPurchaseManager.MarkPaidForTest(BillingConnector.REMOVE_ADS_3);
		Program.Launch();
		Assert.False(SaveData.showAds);
		Assert.DoesNotContain("banner at", Play.Log.ToString());
	}
}
