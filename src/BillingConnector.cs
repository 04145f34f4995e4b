/*
 * Connects to Google Play billing for a fixed list of product IDs and applies purchases to
 * SaveData by turning ads off or unlocking characters. init registers every ID, subscribes the
 * static handlers and calls LoadStore. The setup handler removes itself and, on success, asks for
 * product details. The details handler removes itself, restores the ads flag from owned remove-ads
 * products and only then sets isInited. All billing state is static, so the MonoBehaviour instance
 * serves only the Awake singleton check.
 */
using UnityEngine;

public class BillingConnector : MonoBehaviour { 
	private static BillingConnector instance = null;
	public static BillingConnector Instance {
		get { return instance; }
	}
	/// <summary>
	/// A second BillingConnector destroys its own GameObject and returns, so instance keeps
	/// pointing at the first one.
	/// </summary>
	void Awake(){
		if (instance != null && instance != this) {
			Destroy(this.gameObject);
			return;
		}
		instance = this;
	}

	public const string REMOVE_ADS_1 = "remove_ads_1";
	public const string REMOVE_ADS_2 = "remove_ads_2";
	public const string REMOVE_ADS_3 = "remove_ads_3";
	public const string REMOVE_ADS_4 = "remove_ads_4";
	public const string REMOVE_ADS_5 = "remove_ads_5";

	/// <summary>
	/// Eighty-five character product IDs; the number after the 14-character prefix is a 1-based
	/// index, so unlock_char_ld7 maps to SaveData.hasUnlockedChar[6].
	/// </summary>
	public static string[] UNLOCK_CHAR = {"unlock_char_ld1" , "unlock_char_ld2" , "unlock_char_ld3"  , "unlock_char_ld4" , "unlock_char_ld5" , "unlock_char_ld6"  , "unlock_char_ld7" , "unlock_char_ld8" , "unlock_char_ld9"  , "unlock_char_ld10" , "unlock_char_ld11" , "unlock_char_ld12"  , "unlock_char_ld13" , "unlock_char_ld14" , "unlock_char_ld15" , "unlock_char_ld16" , "unlock_char_ld17" , "unlock_char_ld18"  , "unlock_char_ld19" , "unlock_char_ld20" , "unlock_char_ld21" , "unlock_char_ld22" , "unlock_char_ld23" , "unlock_char_ld24"  , "unlock_char_ld25" , "unlock_char_ld26" , "unlock_char_ld27" , "unlock_char_ld28" , "unlock_char_ld29" , "unlock_char_ld30"  , "unlock_char_ld31" , "unlock_char_ld32" , "unlock_char_ld33" , "unlock_char_ld34" , "unlock_char_ld35" , "unlock_char_ld36"  , "unlock_char_ld37" , "unlock_char_ld38" , "unlock_char_ld39" , "unlock_char_ld40" , "unlock_char_ld41" , "unlock_char_ld42"  , "unlock_char_ld43" , "unlock_char_ld44" , "unlock_char_ld45" , "unlock_char_ld46" , "unlock_char_ld47" , "unlock_char_ld48"  , "unlock_char_ld49" , "unlock_char_ld50" , "unlock_char_ld51" , "unlock_char_ld52" , "unlock_char_ld53" , "unlock_char_ld54"  , "unlock_char_ld55" , "unlock_char_ld56" , "unlock_char_ld57" , "unlock_char_ld58" , "unlock_char_ld59" , "unlock_char_ld60"  , "unlock_char_ld61" , "unlock_char_ld62" , "unlock_char_ld63" , "unlock_char_ld64" , "unlock_char_ld65" , "unlock_char_ld66"  , "unlock_char_ld67" , "unlock_char_ld68" , "unlock_char_ld69" , "unlock_char_ld70" , "unlock_char_ld71" , "unlock_char_ld72"  , "unlock_char_ld73" , "unlock_char_ld74" , "unlock_char_ld75" , "unlock_char_ld76" , "unlock_char_ld77" , "unlock_char_ld78"  , "unlock_char_ld79" , "unlock_char_ld80" , "unlock_char_ld81" , "unlock_char_ld82" , "unlock_char_ld83" , "unlock_char_ld84"  , "unlock_char_ld85" };

	/// <summary>
	/// Set only after product details load successfully; a failed setup or retrieval leaves it
	/// false.
	/// </summary>
	private static bool _isInited = false; 
	/// <summary>
	/// Guards init so products are added and handlers subscribed once; it is set only after
	/// LoadStore has been called.
	/// </summary>
	private static bool ListnersAdded = false;

	public static void init() 
	{
		if(ListnersAdded) return;

		SA_Singleton<AndroidInAppPurchaseManager>.instance.AddProduct(REMOVE_ADS_1);
		SA_Singleton<AndroidInAppPurchaseManager>.instance.AddProduct(REMOVE_ADS_2);
		SA_Singleton<AndroidInAppPurchaseManager>.instance.AddProduct(REMOVE_ADS_3);
		SA_Singleton<AndroidInAppPurchaseManager>.instance.AddProduct(REMOVE_ADS_4);
		SA_Singleton<AndroidInAppPurchaseManager>.instance.AddProduct(REMOVE_ADS_5);
		for(int i =0; i < UNLOCK_CHAR.Length ; i++)
			SA_Singleton<AndroidInAppPurchaseManager>.instance.AddProduct(UNLOCK_CHAR[i]);

		// Handlers are attached before LoadStore so the setup callback is already in place
		// whenever it fires.
		AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
		AndroidInAppPurchaseManager.ActionProductConsumed  += OnProductConsumed;
		
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
		SA_Singleton<AndroidInAppPurchaseManager>.Instance.LoadStore();
		
		ListnersAdded = true;
	}
	/// <summary>
	/// The outcome comes back later through OnProductPurchased, not as a return value.
	/// </summary>
	public static void purchase(string SKU)
	{
		SA_Singleton<AndroidInAppPurchaseManager>.Instance.Purchase(SKU);
	}
	/// <summary>
	/// The outcome arrives in OnProductConsumed, whose success path leaves game state unchanged.
	/// </summary>
	public static void consume(string SKU)
	{
		SA_Singleton<AndroidInAppPurchaseManager>.Instance.Consume(SKU);
	}
	public static bool isInited{
		get{
			return _isInited;
		}
	}
	
	/// <summary>
	/// Any remove-ads SKU clears showAds. For a character SKU, Substring(14) drops the
	/// unlock_char_ld prefix and parses the rest. For example, unlock_char_ld12 gives 12 and marks
	/// hasUnlockedChar[11]. It then shows a dialog, refreshes ScreenCharacter's selection and also
	/// turns ads off. Other SKUs are ignored.
	/// </summary>
	private static void OnProcessingPurchasedProduct (GooglePurchaseTemplate purchase) {
		string sku = purchase.SKU;
		if(sku == REMOVE_ADS_1 || sku == REMOVE_ADS_2 || sku == REMOVE_ADS_3 || sku == REMOVE_ADS_4 || sku == REMOVE_ADS_5){
			SaveData.showAds = false;
		}
		else if(sku.StartsWith("unlock_char_ld")){
			int unlock =  int.Parse((sku.Substring(14)));
			SaveData.hasUnlockedChar[unlock-1] = true;
			AndroidMessage.Create("Character Purchased", "Success Unlocking Character " + unlock);
			ScreenCharacter.Instance.MoveSelection();
			SaveData.showAds = false;
		}
	}
	
	private static void OnProcessingConsumeProduct (GooglePurchaseTemplate purchase) {
	}
	
	//--------------------------------------
	//  EVENTS
	//--------------------------------------
	
	
	//Billing
	private static void OnProductPurchased(BillingResult result)
	{
		if(result.isSuccess) {
			OnProcessingPurchasedProduct(result.purchase);
		} else {
			AndroidMessage.Create("Product Purchase Failed!", result.message);
		}
		
		Debug.Log ("Purchased Responce: " + result.response.ToString() + " " + result.message);
	}
	
	private static void OnProductConsumed(BillingResult result) {
		if(result.isSuccess) {
			OnProcessingConsumeProduct (result.purchase);
		} else {
			AndroidMessage.Create("Product Cousume Failed", result.message);
		}
		
		Debug.Log ("Cousume Responce: " + result.response.ToString() + " " + result.message);
	}
	
	
	
	
	
	
	//Store Connection
	private static void OnBillingConnected(BillingResult result) {
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
		
		if(result.isSuccess) {
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
			SA_Singleton<AndroidInAppPurchaseManager>.Instance.RetrieveProducDetails();
		}
		
		Debug.Log ("Connection Responce: " + result.response.ToString() + " " + result.message);
	}
	
	/// <summary>
	/// Follows the same one-shot pattern: it removes itself, then on success refreshes the ads flag
	/// before marking the store ready.
	/// </summary>
	private static void OnRetrieveProductsFinised(BillingResult result)  {
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
		if(result.isSuccess) {
			UpdateStoreData();
			_isInited = true;	
		} else {
			Debug.Log ("Connection Responce " + result.response.ToString() + " " + result.message);
		}
	}
	
	/// <summary>
	/// Logs each loaded title and clears showAds if any of the five remove-ads products is owned;
	/// it never sets showAds back to true.
	/// </summary>
	private static void UpdateStoreData() {
		foreach(GoogleProductTemplate p in SA_Singleton<AndroidInAppPurchaseManager>.instance.Inventory.Products) {
			Debug.Log("Loaded product: " + p.Title);
		}

		if(SA_Singleton<AndroidInAppPurchaseManager>.instance.Inventory.IsProductPurchased(REMOVE_ADS_1) ||
		   SA_Singleton<AndroidInAppPurchaseManager>.instance.Inventory.IsProductPurchased(REMOVE_ADS_2) ||
		   SA_Singleton<AndroidInAppPurchaseManager>.instance.Inventory.IsProductPurchased(REMOVE_ADS_3)||
		   SA_Singleton<AndroidInAppPurchaseManager>.instance.Inventory.IsProductPurchased(REMOVE_ADS_4) ||
		   SA_Singleton<AndroidInAppPurchaseManager>.instance.Inventory.IsProductPurchased(REMOVE_ADS_5)) {
			SaveData.showAds = false;
		}
	}

}
