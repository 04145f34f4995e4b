/*
 * Click action that asks the shared SALevelLoader to load the scene named in levelName.
 */
using UnityEngine;

public class SALoadedSceneOnClick : SAOnClickAction {

	public string levelName;
	protected override void OnClick() {
		SA_Singleton<SALevelLoader>.instance.LoadLevel(levelName);
	}

}
