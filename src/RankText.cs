/*
 * Keeps the text at "RANK n". Whenever the rank read from GlobalPlayerState differs from the one
 * shown, it spawns rankUpParticle as a child and flashes the text from red.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RankText : MonoBehaviour 
{
	private Text rankText;
	private int currentRank = -1;
	public GameObject rankUpParticle;

	// Use this for initialization
	void Start () 
	{
		rankText = GetComponent<Text>();
		currentRank = GlobalPlayerState.Instance.GetCurrentRank();
		rankText.text = "RANK " + currentRank;
	}
	
	// Update is called once per frame
	void Update () 
	{
		int rank = GlobalPlayerState.Instance.GetCurrentRank();

		if(rank != currentRank)
		{
			rankText.text = "RANK " + rank;
			currentRank = rank;

			Vector3 tempPosition = transform.position;
			GameObject newParticle = Instantiate(rankUpParticle);
			newParticle.transform.position = tempPosition;
			newParticle.transform.parent = transform;
			// From makes the color start at red and tween back to the text's current color over
			// 0.75 s.
			rankText.DOColor(Color.red, 0.75f).From();
		}
	}
}
