/*
 * Status bar whose title and shadow always get the same text. The static text property finds a
 * SA_StatusBar in the scene and goes through it.
 */
using UnityEngine;

public class SA_StatusBar : MonoBehaviour {

	public TextMesh title;
	public TextMesh shadow;


	public void SetText(string text) {
		title.text = text;
		shadow.text = text;
	}

	public static string text {
		get {
			// The scene is searched on every get and set. With no status bar, get returns empty
			// and set does nothing.
			SA_StatusBar sb = GameObject.FindObjectOfType(typeof(SA_StatusBar)) as SA_StatusBar;
			if(sb == null) {
				return string.Empty;
			} else {
				return sb.title.text;
			}
		} set {
			SA_StatusBar sb = GameObject.FindObjectOfType(typeof(SA_StatusBar)) as SA_StatusBar;
			if(sb == null) {
				return;
			} else {
				sb.SetText(value);
			}
		}
	}
}
