using System.Linq;

/// <summary>
/// The player's progress while the game runs. GameLoop keeps it in PlayerPrefs and PlayConnector in
/// the cloud snapshot, as the string of getSaveDataString.
/// </summary>
public static class SaveData
{
	public static bool showAds = true;
	public static bool[] hasUnlockedChar = NewUnlockTable ();
	public static int currenChosenAvatar;
	public static int highscore;
	public static int hasRate;
	public static int totalCoin;
	public static int totalJump;
	public static int totalRepeat;
	public static long longPlayed;
	public static long lastGift;
	public static long lastVideo;
	public static bool isFirstEverPlay = true;

	static bool[] NewUnlockTable ()
	{
		bool[] table = new bool[Common.Constant.CharName.Length];
		table [0] = true;
		return table;
	}

	/// <summary>
	/// One character a name: '1' unlocked, '0' locked.
	/// </summary>
	public static string GetStringUnlocked ()
	{
		return new string (hasUnlockedChar.Select (u => u ? '1' : '0').ToArray ());
	}

	/// <summary>
	/// Reads what GetStringUnlocked wrote; names past the end of the string keep their value.
	/// </summary>
	public static void ReadStringUnlocked (string unlocked)
	{
		for (int i = 0; i < unlocked.Length && i < hasUnlockedChar.Length; i++) {
			hasUnlockedChar [i] = unlocked [i] == '1';
		}
	}

	public static int TotalLockedCharacter ()
	{
		return hasUnlockedChar.Count (u => !u);
	}

	/// <summary>
	/// The index of the n-th locked character, counting from 0; -1 where there are fewer.
	/// </summary>
	public static int GetCodeForUnlockCharacter (int n)
	{
		for (int i = 0; i < hasUnlockedChar.Length; i++) {
			if (!hasUnlockedChar [i] && n-- == 0) {
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Every value that GameLoop.SaveGame stores, joined by '|'.
	/// </summary>
	public static string getSaveDataString ()
	{
		return string.Join ("|", highscore, hasRate, totalCoin, totalJump, longPlayed, totalRepeat, GetStringUnlocked (),
			isFirstEverPlay ? 1 : 0, currenChosenAvatar, lastGift, lastVideo, showAds ? 1 : 0);
	}

	public static void setSaveDataFromString (string data)
	{
		string[] v = data.Split ('|');
		highscore = int.Parse (v [0]);
		hasRate = int.Parse (v [1]);
		totalCoin = int.Parse (v [2]);
		totalJump = int.Parse (v [3]);
		longPlayed = long.Parse (v [4]);
		totalRepeat = int.Parse (v [5]);
		ReadStringUnlocked (v [6]);
		isFirstEverPlay = v [7] == "1";
		currenChosenAvatar = int.Parse (v [8]);
		lastGift = long.Parse (v [9]);
		lastVideo = long.Parse (v [10]);
		showAds = v [11] == "1";
	}
}
