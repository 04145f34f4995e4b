// Stand-in for the Adunion4Unity ad network plug-in: prints what it is asked; no ad is shown.
using UnityEngine;

public class Adunion4Unity {
	static Adunion4Unity instance;

	public static Adunion4Unity Instance { get { return instance ??= new Adunion4Unity(); } }

	public void preloadInterstitialAd() { Debug.Log("Adunion4Unity: preload interstitial"); }
	public void preloadBannerAd() { Debug.Log("Adunion4Unity: preload banner"); }
	public void showInterstitialAd(string placement) { Debug.Log("Adunion4Unity: interstitial " + placement); }
	public void showBannerAd(int position) { Debug.Log("Adunion4Unity: banner at " + position); }
	public void closeBannerAd() { Debug.Log("Adunion4Unity: banner closed"); }
	public void linkTo(string target) { Debug.Log("Adunion4Unity: link to " + target); }
}
