/*
 * Stores an array of character sprites assigned in the Inspector.
 */
using UnityEngine;

public class CharacterSpriteHolders : MonoBehaviour
{
	public Sprite[] characterSprites;
}
