/*
 * Colors this text red every frame while the player's rank is below the MinRank of the choppa
 * SelectChoppa displays, and white otherwise, so an equal rank shows white.
 */
using UnityEngine;
using UnityEngine.UI;

public class RequiredRank : MonoBehaviour {

	SelectChoppa selectChoppa;
	Text text;

	// Use this for initialization
	void Start () 
	{
		selectChoppa = FindObjectOfType<SelectChoppa>();
		text = GetComponent<Text>();	
	}
	
	// Update is called once per frame
	void Update () 
	{
		int currentRank = GlobalPlayerState.Instance.GetCurrentRank();
		int requiredRank = selectChoppa.DisplayedChoppa.MinRank;

		if(currentRank < requiredRank)
		{
			text.color = Color.red;
		}
		else
		{
			text.color = Color.white;
		}
	}
}
