/*
 * Replaces every child SpriteRenderer's sprite with the same-named sprite from Resources
 * "Characters/" plus spriteSheetName. It runs in LateUpdate so frames set by animation get swapped
 * too, and unmatched names keep their sprite.
 */
using UnityEngine;

public class ReSkinAnimation : MonoBehaviour {

	public string spriteSheetName;

	private Sprite[] subSprites;


	void LateUpdate () 
	{
		if(subSprites == null)
		{
			subSprites = Resources.LoadAll<Sprite>("Characters/" + spriteSheetName);
		}

		var list = GetComponentsInChildren<SpriteRenderer>();
		foreach(var item in list)
		{
			string spriteName = item.sprite.name;
			Sprite newSprite = System.Array.Find(subSprites, sprite => sprite.name == spriteName);
			
			if(newSprite)
			{
				item.sprite = newSprite;
			}
		}
	}
}
