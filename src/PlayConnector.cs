/*
 * Links the game to Google Play games services for the leaderboard, achievements, cloud saves and
 * the rating page. Start subscribes to the connection result and either initializes at once or
 * connects. InitGooglePlayServices then subscribes the player, saved-game and achievement handlers
 * and loads the snapshot named Lightning_Dodge_Deluxe. The updateMyLocalSaveData flag, set only by
 * CheckAndLoadCloudData, decides whether a loaded snapshot overwrites SaveData. Save requests
 * capture the screen into a new snapshot, conflicts keep the newer snapshot, and OnDestroy removes
 * every subscription.
 */
using UnityEngine;
using System.Collections;

public class PlayConnector : MonoBehaviour  {
	/// <summary>
	/// Store link handed to OpenAppRatingPage by GoToRateApp.
	/// </summary>
	private string rateUrl = @"market://details?id=com.Obsavik.DeluxeLightningDodge";
	
	/// <summary>
	/// Leaderboard ID used by both showLeaderBoardUI and submitScore.
	/// </summary>
	const string LEADERBOARD_NAME = "leaderboard_jump_succesion_total";
	
	/// <summary>
	/// These IDs are unlocked by reportAchievement from a single score; the jump IDs below are
	/// incremental and advanced by incrementAchievementJump.
	/// </summary>
	const string ACHIEVEMENT_20_SUCCESSION = "achievement_good_luck";
	const string ACHIEVEMENT_50_SUCCESSION = "achievement_lucky_guy";
	const string ACHIEVEMENT_100_SUCCESSION = "achievement_superman";
	const string ACHIEVEMENT_200_SUCCESSION = "achievement_immortal";
	const string ACHIEVEMENT_500_SUCCESSION = "achievement_godlike";
	
	const string ACHIEVEMENT_5_JUMPS = "achievement_5_jumps";
	const string ACHIEVEMENT_15_JUMPS = "achievement_15_jumps";
	const string ACHIEVEMENT_40_JUMPS = "achievement_40_jumps";
	const string ACHIEVEMENT_75_JUMPS = "achievement_70_jumps";
	const string ACHIEVEMENT_100_JUMPS = "achievement_100_jumps";
	const string ACHIEVEMENT_150_JUMPS = "achievement_150_jumps";
	const string ACHIEVEMENT_230_JUMPS = "achievement_230_jumps";
	const string ACHIEVEMENT_320_JUMPS = "achievement_320_jumps";
	const string ACHIEVEMENT_500_JUMPS = "achievement_500_jumps";
	
	private static PlayConnector instance = null;
	public static PlayConnector Instance {
		get { return instance; }
	}
	/// <summary>
	/// Keeps the first PlayConnector; a later one destroys its own GameObject, so instance stays on
	/// the first.
	/// </summary>
	void Awake(){
		if (instance != null && instance != this) {
			Destroy(this.gameObject);
			return;
		}
		instance = this;
	}
	/// <summary>
	/// True only between CheckAndLoadCloudData and the next snapshot load result, so the initial
	/// load in InitGooglePlayServices leaves SaveData alone unless a check was requested first.
	/// </summary>
	protected bool updateMyLocalSaveData = false;

	/// <summary>
	/// The result handler is attached before Connect so a successful outcome reaches
	/// InitGooglePlayServices; an existing connection skips straight to initialization.
	/// </summary>
	void Start() {	
		GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;

		if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
			InitGooglePlayServices();
		} else {
			SA_Singleton<GooglePlayConnection> .Instance.Connect();		
		}
	}
	/// <summary>
	/// Removing a handler that was never added does nothing for C# events, so this runs whether or
	/// not initialization happened.
	/// </summary>
	void OnDestroy() {
		GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
		GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
		GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
		
		GooglePlaySavedGamesManager.ActionNewGameSaveRequest -= ActionNewGameSaveRequest;
		GooglePlaySavedGamesManager.ActionGameSaveLoaded -= ActionGameSaveLoaded;
		GooglePlaySavedGamesManager.ActionConflict -= ActionConflict;
		
		GooglePlayManager.ActionAchievementUpdated -= OnAchievementUpdated;
		GooglePlayManager.ActionScoreSubmited -= OnScoreSubmited;
		
	}
	
	/// <summary>
	/// Only a successful result initializes services; a failure logs its code and leaves the other
	/// handlers unattached.
	/// </summary>
	void ActionConnectionResultReceived (GooglePlayConnectionResult result) {
		if(result.IsSuccess) {
			InitGooglePlayServices();
			Debug.Log("Connected!");
		} else {
			Debug.Log("Cnnection failed with code:" + result.code.ToString());
		}
	}
	
	public void ShowLoadedSaveUI() {
		SA_Singleton<GooglePlaySavedGamesManager>.instance.ShowSavedGamesUI("See My Saves", 1, true, true);
	}
	
	protected void InitGooglePlayServices() {
		
		
		GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
		GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
		
		GooglePlaySavedGamesManager.ActionNewGameSaveRequest += ActionNewGameSaveRequest;
		GooglePlaySavedGamesManager.ActionGameSaveLoaded += ActionGameSaveLoaded;
		GooglePlaySavedGamesManager.ActionConflict += ActionConflict;
		
		SA_Singleton<GooglePlaySavedGamesManager>.instance.LoadSpanshotByName("Lightning_Dodge_Deluxe");
		
		GooglePlayManager.ActionAchievementUpdated += OnAchievementUpdated;
		GooglePlayManager.ActionScoreSubmited += OnScoreSubmited;

	}
	
	private void OnPlayerDisconnected() {
	}
	
	private void OnPlayerConnected() {
	}
	
	
	
	/// <summary>
	/// Sets the flag even when offline, then returns. The flag stays set, so the load issued by
	/// InitGooglePlayServices after a later connection applies the cloud data.
	/// </summary>
	public void CheckAndLoadCloudData() {
		updateMyLocalSaveData = true;
		if(GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED) {
			return;
		}
		SA_Singleton<GooglePlaySavedGamesManager>.instance.LoadSpanshotByName("Lightning_Dodge_Deluxe");
	}
	
	/// <summary>
	/// Cloud data replaces local data only when the load succeeds and the flag is set. The flag is
	/// cleared after every result, so one request applies at most one load.
	/// </summary>
	private void ActionGameSaveLoaded (GP_SpanshotLoadResult result) {
		Debug.Log("ActionGameSaveLoaded:" + result.Message + " update?" + updateMyLocalSaveData);
		if(result.IsSucceeded && updateMyLocalSaveData) {
			SaveData.setSaveDataFromString(result.Snapshot.stringData);			
		} else {
			
		}
		updateMyLocalSaveData = false;
	}

	public void ActionNewGameSaveRequest () {
		StartCoroutine(MakeScreenshotAndSaveGameData());
	}
	
	/// <summary>
	/// Waits for the end of the frame so ReadPixels copies the finished frame into a screen-sized
	/// RGB24 texture without mipmaps, used as the snapshot image. The result handler is attached
	/// before CreateNewSnapshot and removes itself. The texture is destroyed right after the call.
	/// </summary>
	IEnumerator MakeScreenshotAndSaveGameData() {
		yield return new WaitForEndOfFrame();
		
		int width = Screen.width;
		int height = Screen.height;
		Texture2D Screenshot = new Texture2D(width, height, TextureFormat.RGB24, false);
		
		Screenshot.ReadPixels( new Rect(0, 0, width, height), 0, 0);
		Screenshot.Apply();
		
		
		
		string currentSaveName = "Lightning_Dodge_Deluxe";
		// Local time in month/day/year order with a 24-hour clock and no leading zero on the hour.
		string description = "Last saved at:" + System.DateTime.Now.ToString("MM/dd/yyyy H:mm:ss");
		GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
		SA_Singleton<GooglePlaySavedGamesManager>.instance.CreateNewSnapshot(currentSaveName, description, Screenshot, SaveData.getSaveDataString(), SaveData.longPlayed);
		Object.Destroy(Screenshot);
	}
	
	void ActionGameSaveResult (GP_SpanshotLoadResult result) {
		GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;
		Debug.Log("ActionGameSaveResult:" + result.Message);
		
		if(result.IsSucceeded) {
			Debug.Log("Games Saved:" + result.Snapshot.meta.Title);
		}  else {
			Debug.Log("Games Save Failed");
		}
	}
	
	/// <summary>
	/// Keeps whichever snapshot was modified later: with timestamps 100 and 250 the conflicting one
	/// wins, and on a tie s1 is kept.
	/// </summary>
	void ActionConflict (GP_SnapshotConflict result) {
		Debug.Log("Conflict Detected:");
		GP_Snapshot s1 = result.Snapshot;
		GP_Snapshot s2 = result.ConflictingSnapshot;
		
		GP_Snapshot selectedSnapshot = s1;
		if(s1.meta.LastModifiedTimestamp < s2.meta.LastModifiedTimestamp) {
			selectedSnapshot = s2;
		}
		result.Resolve(selectedSnapshot);
	}
	//Achievements
	public void showAchievementsUI(){
		SA_Singleton<GooglePlayManager>.Instance.ShowAchievementsUI();
	}

	public void showLeaderBoardUI(){
		SA_Singleton<GooglePlayManager>.Instance.ShowLeaderBoard(LEADERBOARD_NAME);
	}
	public void submitScore(int score){
		SA_Singleton<GooglePlayManager>.Instance.SubmitScore(LEADERBOARD_NAME, score);
	}
	/// <summary>
	/// The checks are independent, so a score of 250 unlocks the 200, 100, 50 and 20 achievements
	/// together; a score under 20 unlocks none.
	/// </summary>
	public void reportAchievement(int score){
		if(score >= 500)
			SA_Singleton<GooglePlayManager>.Instance.UnlockAchievement(ACHIEVEMENT_500_SUCCESSION);
		if(score >= 200)
			SA_Singleton<GooglePlayManager>.Instance.UnlockAchievement(ACHIEVEMENT_200_SUCCESSION);
		if(score >= 100)
			SA_Singleton<GooglePlayManager>.Instance.UnlockAchievement(ACHIEVEMENT_100_SUCCESSION);
		if(score >= 50)
			SA_Singleton<GooglePlayManager>.Instance.UnlockAchievement(ACHIEVEMENT_50_SUCCESSION);
		if(score >= 20)
			SA_Singleton<GooglePlayManager>.Instance.UnlockAchievement(ACHIEVEMENT_20_SUCCESSION);
	}
	/// <summary>
	/// Each call adds one step to all nine jump achievements at once.
	/// </summary>
	public void incrementAchievementJump(){
		SA_Singleton<GooglePlayManager>.Instance.IncrementAchievementById(ACHIEVEMENT_5_JUMPS 	, 1);
		SA_Singleton<GooglePlayManager>.Instance.IncrementAchievementById(ACHIEVEMENT_15_JUMPS 	, 1);
		SA_Singleton<GooglePlayManager>.Instance.IncrementAchievementById(ACHIEVEMENT_40_JUMPS 	, 1);
		SA_Singleton<GooglePlayManager>.Instance.IncrementAchievementById(ACHIEVEMENT_75_JUMPS 	, 1);
		SA_Singleton<GooglePlayManager>.Instance.IncrementAchievementById(ACHIEVEMENT_100_JUMPS , 1);
		SA_Singleton<GooglePlayManager>.Instance.IncrementAchievementById(ACHIEVEMENT_150_JUMPS , 1);
		SA_Singleton<GooglePlayManager>.Instance.IncrementAchievementById(ACHIEVEMENT_230_JUMPS , 1);
		SA_Singleton<GooglePlayManager>.Instance.IncrementAchievementById(ACHIEVEMENT_320_JUMPS , 1);
		SA_Singleton<GooglePlayManager>.Instance.IncrementAchievementById(ACHIEVEMENT_500_JUMPS , 1);
	}
	void OnAchievementUpdated(GP_AchievementResult result) {
		Debug.Log("Achievment Updated Id:" + result.achievementId + "\n status:" + result.Message);
	}
	/// <summary>
	/// Only logs the outcome; nothing is retried.
	/// </summary>
	void OnScoreSubmited(GP_LeaderboardResult result) {
		if(result.IsSucceeded) {
			Debug.Log("Score submit success:" + result.Message);
		} else {
			Debug.Log("Score Submit Fail: " + result.Message);
		}
	}
	public void GoToRateApp(){
		AndroidNativeUtility.OpenAppRatingPage(rateUrl);
	}
}
