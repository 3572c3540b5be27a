/*
 * Drives the continue dialog's countdown bar. It narrows the bar and swaps its color sprite as
 * time runs out, and calls LevelConfig.Die once the timer reaches zero. OnEnable resets the timer,
 * so each showing of the dialog starts a fresh countdown.
 */
using UnityEngine;

public class ContinueTimerBar : MonoBehaviour
{

	public Sprite[] timerBarColorSprites;
	private RectTransform rt;
    private LevelConfig levelConfig;
    private UnityEngine.UI.Image image;

	private void Start()
	{
		rt = GetComponent<RectTransform>();        
        levelConfig = FindObjectOfType<LevelConfig>();
        image = GetComponent<UnityEngine.UI.Image>();
	}

	private void Update()
	{
        float remaining = Timers.GetRemaining(Timer.IN_GAME_CONTINUE_DIALOG) / 10000000f; // now seconds remain

        // The width is the clamped seconds times 5.9, so 10 s or more gives 59 units and 4 s gives
        // 23.6.
        float clampedRemaining = Mathf.Clamp(remaining, 0f, 10f);
		float maxWidth = 5.9f;
        float width = clampedRemaining * maxWidth;
        rt.sizeDelta = new Vector2(width, rt.sizeDelta.y);

        // Sprite 2 shows from 5 s up, sprite 0 from 2.5 s up to 5 s, and sprite 1 below 2.5 s, so
        // the array needs at least three entries.
        if (remaining >= 2.5f && remaining < 5f)
        {
            image.sprite = timerBarColorSprites[0];
        }
        else if (remaining < 2.5f)
        {
            image.sprite = timerBarColorSprites[1];
        }
        else
        {
            image.sprite = timerBarColorSprites[2];
        }

		if (remaining <= 0)
        {
			levelConfig.Die();
		}

	}

    void OnEnable()
    {
        Timers.ResetTimer(Timer.IN_GAME_CONTINUE_DIALOG);
    }
    
}
