/*
 * Selects playButton one frame after HighlightPlayButton is called, clearing the current selection
 * first so the event system selects it anew.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;

public class FinishedMenu : MonoBehaviour {

	public GameObject playButton;

	private IEnumerator SelectButtonLater(GameObject button) {
		yield return null;
		EventSystem.current.SetSelectedGameObject(null);
		EventSystem.current.SetSelectedGameObject(button);
	}

	public void HighlightPlayButton() {
		StartCoroutine(SelectButtonLater(playButton));
	}
}
