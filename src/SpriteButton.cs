/*
 * Swaps the renderer's sprite on press and release, and on release passes its type number to
 * Common.ButtonProcessor. A null sprite leaves the current sprite in place.
 */
using UnityEngine;

public class SpriteButton : MonoBehaviour {
		
	private SpriteRenderer mGui;
	
	public int type; 
	
	public Sprite onDown;	
	public Sprite onUp;
				
	// Use this for initialization
	void Start () {
		mGui = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {		
	}
	
	void OnMouseDown() {	
		doSound();
		if (onDown != null) {
			mGui.sprite = onDown;
		}	
	}

	void OnMouseUp() {
		if (onUp != null) {
			mGui.sprite = onUp;
		}
		Common.ButtonProcessor.ProcessButton(type);
	}		
	
	private void doSound()
	{		
	}		
}
