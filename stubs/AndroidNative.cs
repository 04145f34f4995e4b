// Stand-in for the Android native plug-in's classes that the game calls: the singleton base, billing
// (answers unpaid), Google Play sign-in, cloud saves (a file per snapshot in the data folder), games
// services, messages, analytics and the preview button helpers. Plain: prints what it is asked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>The live T in the scene, else a new GameObject with a T.</summary>
public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	public static T instance { get { return Instance; } }

	public static T Instance {
		get {
			T live = (T)FindObjectOfType(typeof(T));
			return live != null ? live : new GameObject(typeof(T).Name).AddComponent<T>();
		}
	}
}

public class AndroidGoogleAnalytics : SA_Singleton<AndroidGoogleAnalytics> {
	public void StartTracking() { Debug.Log("AndroidGoogleAnalytics: tracking started"); }
}

public static class AndroidMessage {
	public static void Create(string title, string message) { Debug.Log("AndroidMessage: " + title + ": " + message); }
}

public static class AndroidNativeUtility {
	public static void OpenAppRatingPage(string url) { Debug.Log("AndroidNativeUtility: rating page " + url); }
}

// ---------------- Billing ----------------

public class GooglePurchaseTemplate {
	public string SKU;
}

public class GoogleProductTemplate {
	public string SKU;
	public string Title;
}

public class BillingResult {
	public bool isSuccess;
	public GooglePurchaseTemplate purchase;
	public string message;
	/// <summary>0 where it succeeded, 1 where not.</summary>
	public int response;

	public BillingResult(bool success, string message, string SKU = null) {
		isSuccess = success;
		this.message = message;
		response = success ? 0 : 1;
		purchase = SKU == null ? null : new GooglePurchaseTemplate { SKU = SKU };
	}
}

public class AndroidInventory {
	public List<GoogleProductTemplate> Products = new List<GoogleProductTemplate>();
	public bool IsProductPurchased(string SKU) { return AndroidInAppPurchaseManager.paid.Contains(SKU); }
}

/// <summary>The store answers unpaid: nothing is paid but what a test's own call marks.</summary>
public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager> {
	public static event Action<BillingResult> ActionProductPurchased;
	public static event Action<BillingResult> ActionProductConsumed;
	public static event Action<BillingResult> ActionBillingSetupFinished;
	public static event Action<BillingResult> ActionRetrieveProducsFinished;

	internal static HashSet<string> paid = new HashSet<string>();

	public AndroidInventory Inventory = new AndroidInventory();

	/// <summary>Test-only: marks a SKU as paid. Nothing in the game or the example calls it.</summary>
	public static void MarkPaidForTest(string SKU) { paid.Add(SKU); }

	public void AddProduct(string SKU) { Inventory.Products.Add(new GoogleProductTemplate { SKU = SKU, Title = SKU }); }

	public void LoadStore() {
		Debug.Log("Billing: store connected");
		ActionBillingSetupFinished?.Invoke(new BillingResult(true, "store connected"));
	}

	public void RetrieveProducDetails() {
		ActionRetrieveProducsFinished?.Invoke(new BillingResult(true, Inventory.Products.Count + " products"));
	}

	/// <summary>
	/// Here a purchase succeeds only for a SKU already in paid, and no dialog is shown, whereas
	/// Google Play billing asks the player through its purchase flow.
	/// </summary>
	public void Purchase(string SKU) {
		bool ok = paid.Contains(SKU);
		Debug.Log("Billing: purchase " + SKU + (ok ? " paid" : " not paid"));
		ActionProductPurchased?.Invoke(new BillingResult(ok, ok ? "paid" : "not paid", SKU));
	}

	public void Consume(string SKU) {
		bool ok = paid.Remove(SKU);
		ActionProductConsumed?.Invoke(new BillingResult(ok, ok ? "consumed" : "not owned", SKU));
	}
}

// ---------------- Sign-in ----------------

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }

public class GooglePlayConnectionResult {
	public bool IsSuccess;
	public int code;
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection> {
	public static GPConnectionState State = GPConnectionState.STATE_DISCONNECTED;
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;
	public static event Action ActionPlayerConnected;
	public static event Action ActionPlayerDisconnected;

	/// <summary>
	/// Connect succeeds at once and raises both events without any sign-in, whereas a real Google
	/// Play connection goes through the player's account and can fail.
	/// </summary>
	public void Connect() {
		State = GPConnectionState.STATE_CONNECTED;
		Debug.Log("GooglePlayConnection: connected");
		ActionConnectionResultReceived?.Invoke(new GooglePlayConnectionResult { IsSuccess = true });
		ActionPlayerConnected?.Invoke();
	}
}

// ---------------- Cloud saves ----------------

public class GP_SnapshotMeta {
	public string Title;
	public long LastModifiedTimestamp;
}

public class GP_Snapshot {
	public string stringData;
	public GP_SnapshotMeta meta;
}

public class GP_SpanshotLoadResult {
	public bool IsSucceeded;
	public string Message;
	public GP_Snapshot Snapshot;
}

public class GP_SnapshotConflict {
	public GP_Snapshot Snapshot;
	public GP_Snapshot ConflictingSnapshot;

	/// <summary>Keeps the chosen snapshot.</summary>
	public void Resolve(GP_Snapshot chosen) { GooglePlaySavedGamesManager.Write(chosen.meta.Title, chosen.stringData); }
}

public class GooglePlaySavedGamesManager : SA_Singleton<GooglePlaySavedGamesManager> {
	public static event Action ActionNewGameSaveRequest;
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded;
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult;
	public static event Action<GP_SnapshotConflict> ActionConflict;

	static string PathOf(string name) { return Path.Combine(Engine.DataDir, name + ".snapshot"); }

	/// <summary>
	/// Snapshots are plain files named after their title with .snapshot in Engine.DataDir, whereas
	/// Google Play saved games keeps them in the player's cloud storage.
	/// </summary>
	internal static void Write(string name, string data) {
		Directory.CreateDirectory(Engine.DataDir);
		File.WriteAllText(PathOf(name), data);
	}

	static GP_SpanshotLoadResult Read(string name) {
		if (!File.Exists(PathOf(name))) {
			return new GP_SpanshotLoadResult { Message = "no snapshot " + name };
		}
		GP_Snapshot s = new GP_Snapshot {
			stringData = File.ReadAllText(PathOf(name)),
			meta = new GP_SnapshotMeta { Title = name, LastModifiedTimestamp = File.GetLastWriteTimeUtc(PathOf(name)).Ticks }
		};
		return new GP_SpanshotLoadResult { IsSucceeded = true, Message = "snapshot " + name, Snapshot = s };
	}

	public void CreateNewSnapshot(string name, string description, Texture2D coverImage, string data, long playedTime) {
		Write(name, data);
		Debug.Log("Cloud save: " + name + ", " + description);
		ActionGameSaveResult?.Invoke(Read(name));
	}

	public void LoadSpanshotByName(string name) { ActionGameSaveLoaded?.Invoke(Read(name)); }

	public void ShowSavedGamesUI(string title, int maxNumberOfSavedGamesToShow, bool allowAddButton, bool allowDelete) {
		Debug.Log("Cloud save UI: " + title);
	}
}

// ---------------- Games services ----------------

public class GP_LeaderboardResult {
	public bool IsSucceeded;
	public string Message;
}

public class GP_AchievementResult {
	public string achievementId;
	public string Message;
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager> {
	public static event Action<GP_AchievementResult> ActionAchievementUpdated;
	public static event Action<GP_LeaderboardResult> ActionScoreSubmited;

	static Dictionary<string, long> scores = new Dictionary<string, long>();
	static Dictionary<string, int> steps = new Dictionary<string, int>();
	static HashSet<string> unlocked = new HashSet<string>();

	public void SubmitScore(string leaderboardId, long score) {
		// The larger score is always kept, while a Google Play leaderboard can be set to rank
		// lower scores first.
		scores[leaderboardId] = Math.Max(score, scores.GetValueOrDefault(leaderboardId));
		ActionScoreSubmited?.Invoke(new GP_LeaderboardResult { IsSucceeded = true, Message = leaderboardId + " " + score });
	}

	public void UnlockAchievement(string achievementId) {
		unlocked.Add(achievementId);
		ActionAchievementUpdated?.Invoke(new GP_AchievementResult { achievementId = achievementId, Message = "unlocked" });
	}

	public void IncrementAchievementById(string achievementId, int numsteps) {
		steps[achievementId] = steps.GetValueOrDefault(achievementId) + numsteps;
		ActionAchievementUpdated?.Invoke(new GP_AchievementResult { achievementId = achievementId, Message = steps[achievementId] + " steps" });
	}

	public void ShowLeaderBoard(string leaderboardId) {
		Debug.Log("Leaderboard " + leaderboardId + ": " + scores.GetValueOrDefault(leaderboardId));
	}

	public void ShowAchievementsUI() {
		Debug.Log("Achievements unlocked: " + string.Join(", ", unlocked) + "; steps: " + string.Join(", ", steps.Select(kv => kv.Key + " " + kv.Value)));
	}
}

// ---------------- Preview helpers ----------------

/// <summary>Raises ActionClick when the host clicks it (sends OnMouseUp).</summary>
public class DefaultPreviewButton : MonoBehaviour {
	public event Action ActionClick;

	void OnMouseUp() { ActionClick?.Invoke(); }
}

public static class PreviewScreenUtil {
	/// <summary>The object's screen rectangle in pixels: one world unit times its scale, through the main camera.</summary>
	public static Rect getObjectBounds(GameObject obj) {
		Vector3 c = obj.transform.position, s = obj.transform.localScale;
		Vector3 a = Camera.main.WorldToScreenPoint(new Vector3(c.x - Math.Abs(s.x) / 2, c.y - Math.Abs(s.y) / 2, c.z));
		Vector3 b = Camera.main.WorldToScreenPoint(new Vector3(c.x + Math.Abs(s.x) / 2, c.y + Math.Abs(s.y) / 2, c.z));
		return new Rect(a.x, a.y, b.x - a.x, b.y - a.y);
	}
}
