/*
 * Starts Google Analytics tracking when the scene starts, and loads the scene named main when
 * LoadNextScene is called.
 */
using UnityEngine;

public class SplashLogo : MonoBehaviour {
	
	// Use this for initialization
	public void Start () {
		SA_Singleton<AndroidGoogleAnalytics>.instance.StartTracking();
	}
		
	public void LoadNextScene()  
	{ 
		Application.LoadLevel("main");
	}			
}
