/*
 * Shows a randomly chosen localized hint in this object's Text on start.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class Hints : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GetComponent<Text>().text = LanguageManager.Instance.GetTextValue(Utils.GetRandom(Constants.hints));
	}
}
