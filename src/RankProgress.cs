/*
 * Animates a rank progress bar from GlobalPlayerState. newProgress jumps straight to the latest
 * value, while currentProgress follows it with a one-second DOTween grow. A drop in progress is
 * treated as a new rank that starts from zero.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class RankProgress : MonoBehaviour 
{
	public Image currentProgress;
	public RawImage newProgress;

	private float width;
	private float height;
	private float currentProgressPercentage;
	private int currentRank;

	// Use this for initialization
	void Start () 
	{
		width = currentProgress.rectTransform.rect.width;
		height = currentProgress.rectTransform.rect.height;
		currentRank = GlobalPlayerState.Instance.GetCurrentRank();
		currentProgressPercentage = GlobalPlayerState.Instance.GetRankProgress();

		currentProgress.rectTransform.sizeDelta = new Vector2(width * currentProgressPercentage, height);
		newProgress.rectTransform.sizeDelta = new Vector2(width * currentProgressPercentage, height);
	}
	
	// Update is called once per frame
	void Update () 
	{
		float progressPercentage = GlobalPlayerState.Instance.GetRankProgress();
		int rank = GlobalPlayerState.Instance.GetCurrentRank();

		if(currentRank < rank)
		{
			currentRank = rank;
		}
		if(currentProgressPercentage < progressPercentage)
		{
			// Id 1 lets the reset branch kill this tween.
			currentProgress.rectTransform.DOSizeDelta(new Vector2(width * progressPercentage, height), 1f).id = 1;
			newProgress.rectTransform.sizeDelta = new Vector2(width * progressPercentage, height);
			currentProgressPercentage = GlobalPlayerState.Instance.GetRankProgress();
		}
		else if(currentProgressPercentage > progressPercentage)
		{
			// For example, 0.8 dropping to 0.1 zeroes the bar and snaps newProgress to 0.1;
			// because the stored value is now 0, the next frame tweens currentProgress from 0 up
			// to 0.1.
			currentProgress.rectTransform.sizeDelta = new Vector2(0, height);
			// Killing the tween after the resize stops a running grow from pulling the bar back
			// toward the old width.
			DOTween.Kill(1);

			newProgress.rectTransform.sizeDelta = new Vector2(width * progressPercentage, height);

			currentProgressPercentage = 0;
		}
	}
}
