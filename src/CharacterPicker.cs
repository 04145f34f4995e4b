/*
 * Drives one entry in a character selection list, showing the character's sprite, name and tag. It
 * greys out characters that SaveData marks as locked and highlights the currently chosen avatar.
 * Tapping a locked entry starts a purchase, and tapping an unlocked one makes it the chosen
 * avatar.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterPicker : MonoBehaviour
{
	public Image charImg;
	public Text nameText;
	public Text tagText;

	/// <summary>
	/// Index into SaveData.hasUnlockedChar and BillingConnector.UNLOCK_CHAR. It stays 0 until
	/// SetData runs, so RefreshData and the listener read character 0's state before then.
	/// </summary>
	protected int mCharCode;
	public Sprite selectedBG;
	public Sprite unselectedBG;
	public Image bgImg;

	protected Color locked = new Color (0.3f, 0.3f, 0.3f);
	protected Color lockedBG = new Color (0.8f, 0.8f, 0.8f);

	public void SetData (Sprite img, string name, string tag, int charCode)
	{
		charImg.sprite = img;
		nameText.text = name;
		tagText.text = tag;

		mCharCode = charCode;

		RefreshData ();
	}

	public void RefreshData ()
	{
		if (SaveData.hasUnlockedChar [mCharCode]) {
			charImg.color = Color.white;
			bgImg.color = Color.white;

			tagText.text = "PICK ME!";
		} else {
			charImg.color = locked;
			bgImg.color = lockedBG;
		}

		bgImg.sprite = unselectedBG;

		// Checked after the lock branch, so "PICKED" and the selected background override the text
		// and sprite set above.
		if (SaveData.currenChosenAvatar == mCharCode) {
			tagText.text = "PICKED";

			bgImg.sprite = selectedBG;
		}
	}

	public void SetTagText (string tag)
	{
		if (SaveData.hasUnlockedChar [mCharCode]) {
			tagText.text = "PICK ME!";
		} else {
			tagText.text = tag;
		}

		bgImg.sprite = unselectedBG;
	}

	public void ButtonPickListener ()
	{
		// The purchase item comes from BillingConnector.UNLOCK_CHAR at the same index as the
		// character, and the method returns without playing the button sound.
		if (!SaveData.hasUnlockedChar [mCharCode]) {
			//buy them right away
			BillingConnector.purchase (BillingConnector.UNLOCK_CHAR [mCharCode]);
			return;
		}

		if (SaveData.currenChosenAvatar != mCharCode) {
			// ScreenCharacter's refresh is called before the saved choice is changed to this
			// character.
			ScreenCharacter.Instance.RefreshChosenAvatar ();
			SaveData.currenChosenAvatar = mCharCode;

			tagText.text = "PICKED";

			bgImg.sprite = selectedBG;
		}

		Common.App.GetInstance ().main.PlaySoundButton ();
	}
}
