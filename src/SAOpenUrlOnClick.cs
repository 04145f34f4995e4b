/*
 * Click action that opens the url field with Application.OpenURL.
 */
using UnityEngine;

public class SAOpenUrlOnClick : SAOnClickAction {

	public string url;

	protected override void OnClick() {
		Application.OpenURL(url); 
	}

}
