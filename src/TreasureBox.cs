/*
 * Swaps this object's SpriteRenderer between the open and closed sprites. GiftController uses it
 * on both the chest and the statue.
 */
using UnityEngine;

public class TreasureBox : MonoBehaviour {
	public Sprite treasureOpen;
	public Sprite treasureClose;

	public void OpenBox() {
		GetComponent<SpriteRenderer>().sprite = treasureOpen;
	}

	public void CloseBox() {
		GetComponent<SpriteRenderer>().sprite = treasureClose;
	}
}
