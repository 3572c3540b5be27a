/*
 * SaySlogan and SaySorry pick a random key from a Constants list, look up its localized text and
 * show it; Update counts showTime down and hides the text at zero, and a new line restarts the
 * timer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SmartLocalization;
using CydeVik.Log;

// The helicopter's speech: a random localized line shown in its speech text for a few seconds.
public class Talker : MonoBehaviour {

	public Text speechText;
	public float showTime = 3f;

	private float hideTimer;

	public void SaySlogan() {
		Say(Constants.slogans);
	}

	public void SaySorry() {
		Say(Constants.sorries);
	}

	private void Say(List<string> keys) {
		string line = LanguageManager.Instance.GetTextValue(keys[Random.Range(0, keys.Count)]);
		if (speechText == null) {
			// The fallback searches inactive children too, since the speech object stays inactive
			// while nothing is said.
			speechText = GetComponentInChildren<Text>(true);
		}
		if (speechText == null) {
			DebugLog.Log("Talker has no speech text for: {}", line);
			return;
		}
		speechText.text = line;
		speechText.gameObject.SetActive(true);
		hideTimer = showTime;
	}

	void Update () {
		if (hideTimer > 0f) {
			hideTimer -= Time.deltaTime;
			if (hideTimer <= 0f && speechText != null) {
				speechText.gameObject.SetActive(false);
			}
		}
	}
}
