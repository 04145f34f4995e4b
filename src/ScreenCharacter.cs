/*
 * Builds the character selection grid and scrolls it to the chosen avatar. Start calls Init, which
 * sizes the content panel and spawns one picker per CharName entry in two columns. It then calls
 * MoveSelection, which refreshes every picker and sets the scroll to the row of
 * SaveData.currenChosenAvatar. charHolders keeps the pickers in CharName order, so an avatar index
 * reaches its picker directly.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ScreenCharacter : MonoBehaviour {
	public GameObject charSpritesPrefabs;
	public GameObject charHolderPrefabs;
	public GameObject charHolderParent;

	public ScrollRect Holder;

	protected  List<GameObject> charHolders = new List<GameObject>();
	
	private static ScreenCharacter instance = null;
	public static ScreenCharacter Instance
	{
		get
		{
			return instance;
		}
	}
	
	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
	}

	// Use this for initialization
	void Start () {
		Init();

	
		MoveSelection();
	}

	protected void Init() {
		Vector2 parentSize = charHolderParent.GetComponent<RectTransform>().sizeDelta;

		// Each row of two is 56 high, plus a 36 margin. Ten names give 10*56/2+36 = 316, and the
		// height never goes below 272.
		parentSize.y = Common.Constant.CharName.Length * 56f / 2 + 36f;

		if(parentSize.y < 272f) {
			parentSize.y = 272f;
		}

		charHolderParent.GetComponent<RectTransform>().sizeDelta = parentSize;

		float parentOffset = parentSize.y/2;

		charHolders.Clear();

		for(int i=0;i<Common.Constant.CharName.Length;i++) {
			GameObject charHolder = Instantiate(charHolderPrefabs);

			charHolder.GetComponent<RectTransform>().SetParent(charHolderParent.transform);
			charHolder.transform.localScale = Vector3.one;

			//x position: left or rigth
			float posX = (i % 2 == 0) ? -40f : 40f;
			//y position
			float posY = parentOffset - 36f + (-56f) * Mathf.FloorToInt(i/2);


			// Even indices sit left at -40 and odd ones right at +40. Row i/2 drops 56 each time,
			// starting 36 below the top edge. With height 316, index 3 lands at (40, 158-36-56 =
			// 66).
			charHolder.GetComponent<RectTransform>().localPosition = new Vector3(posX, posY, 0);

			charHolder.GetComponent<CharacterPicker>().SetData(charSpritesPrefabs.GetComponent<CharacterSpriteHolders>().characterSprites[i], Common.Constant.CharName[i], "IDR 14000", i);

			charHolders.Add(charHolder);
		}
	}

	public void RefreshChosenAvatar() {
		// Indexes charHolders by avatar index, so it relies on Init having filled the list.
		charHolders[SaveData.currenChosenAvatar].GetComponent<CharacterPicker>().SetTagText("BUY");
	}

	public void MoveSelection() {
		//refresh data

		for(int i=0;i<charHolders.Count;i++) {
			charHolders[i].GetComponent<CharacterPicker>().RefreshData();
		}


		//set active in middle
		int totalRow = Mathf.FloorToInt(Common.Constant.CharName.Length / 2);

		int currentSelectedRow = Mathf.FloorToInt(SaveData.currenChosenAvatar / 2);

		// Row 0 gives 1, the top. With 10 names totalRow is 5, so avatar 7 is row 3 and gives
		// 1-3/5 = 0.4.
		float rowNormalized = 1 - 1f * currentSelectedRow / totalRow;

		Holder.verticalNormalizedPosition = rowNormalized;
	}
}
