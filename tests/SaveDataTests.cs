/*
 * Checks SaveData's string forms of the unlock table and of the full save, and its
 * locked-character counting, each on freshly reset statics.
 */
using Xunit;

public class SaveDataTests {
	[Fact]
	public void UnlockTableReadsBackAndAnEmptyStringKeepsIt() {
		Play.Fresh();
		SaveData.hasUnlockedChar[3] = true;
		string unlocked = SaveData.GetStringUnlocked();
		// The second Fresh restores the unlock table from its start copy, so only the string can
		// bring index 3 back.
		Play.Fresh();
		SaveData.ReadStringUnlocked(unlocked);
		Assert.True(SaveData.hasUnlockedChar[0]);
		Assert.True(SaveData.hasUnlockedChar[3]);
		Assert.False(SaveData.hasUnlockedChar[2]);
		SaveData.ReadStringUnlocked("");
		Assert.Equal(unlocked, SaveData.GetStringUnlocked());
	}

	[Fact]
	public void SaveStringReadsBackEveryValue() {
		Play.Fresh();
		SaveData.highscore = 12;
		SaveData.hasRate = 1;
		SaveData.totalCoin = 340;
		SaveData.totalJump = 56;
		// A value above the int range and tick-sized longs check that the save string keeps 64-bit
		// numbers.
		SaveData.longPlayed = 7000000000L;
		SaveData.totalRepeat = 8;
		SaveData.hasUnlockedChar[84] = true;
		SaveData.isFirstEverPlay = false;
		SaveData.currenChosenAvatar = 84;
		SaveData.lastGift = 638000000000000000L;
		SaveData.lastVideo = 638000000000000001L;
		SaveData.showAds = false;
		string save = SaveData.getSaveDataString();
		Play.Fresh();
		SaveData.setSaveDataFromString(save);
		Assert.Equal(save, SaveData.getSaveDataString());
		Assert.Equal(7000000000L, SaveData.longPlayed);
		Assert.True(SaveData.hasUnlockedChar[84]);
		Assert.False(SaveData.showAds);
	}

	[Fact]
	public void LockedCountAndTheNthLockedIndexFollowUnlocks() {
		Play.Fresh();
		// Fresh, 84 of the 85 characters are locked, index 0 being the open one. With 1 and 3
		// unlocked, the nth locked index skips them: 0 gives 2, 1 gives 4, and 81, the last, gives
		// 84.
		Assert.Equal(84, SaveData.TotalLockedCharacter());
		SaveData.hasUnlockedChar[1] = true;
		SaveData.hasUnlockedChar[3] = true;
		Assert.Equal(82, SaveData.TotalLockedCharacter());
		Assert.Equal(2, SaveData.GetCodeForUnlockCharacter(0));
		Assert.Equal(4, SaveData.GetCodeForUnlockCharacter(1));
		Assert.Equal(84, SaveData.GetCodeForUnlockCharacter(81));
	}
}
