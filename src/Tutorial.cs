/*
 * Tutorial overlay that restarts its hint animations on a fixed loop and closes on the Cancel
 * button. On controller platforms it moves the UI selection to its buttons.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;

public class Tutorial : MonoBehaviour
{
		public float waitUntilLoop;

		private float stateTime = 0;

		public GameObject backButton;

		private LevelConfig levelConfig;

		private IEnumerator SelectButtonLater (GameObject button)
		{
				yield return null;
				// Clearing first makes the button freshly selected even if it was already the
				// current selection.
				EventSystem.current.SetSelectedGameObject (null);
				EventSystem.current.SetSelectedGameObject (button);
		}

		public void HighlightBackButton ()
		{
				if (PlatformUtil.IsControllerSupportedPlatform ())
						StartCoroutine (SelectButtonLater (backButton));
		}

		void OnEnable ()
		{
				HighlightBackButton ();
		}

		void Start ()
		{
				levelConfig = FindObjectOfType<LevelConfig> ();

				if (PlatformUtil.IsControllerSupportedPlatform ())
						EventSystem.current.SetSelectedGameObject (transform.FindChild ("Close").gameObject);
		}

		void Update ()
		{				
				// Unscaled time keeps the loop running while the game's time scale is zero.
				stateTime += Time.unscaledDeltaTime;

				if (stateTime > waitUntilLoop) {
						stateTime = 0;
												
						foreach (var animator in GetComponentsInChildren<Animator>()) { 							
							// Turning each animated object off and on again restarts its Animator
							// from the beginning.
							animator.transform.gameObject.SetActive (false);
							animator.transform.gameObject.SetActive (true);
						}
				}

				if (Input.GetButtonDown ("Cancel")) {
						Close ();
				}
		}

		public void Close ()
		{
				// On tvOS, closing marks the tutorial passed and saves only once, then shows the
				// HUD; on other platforms it returns to the pause menu, leaving the level paused.
				if (Application.platform == RuntimePlatform.tvOS) {
						if (!GlobalPlayerState.Instance.HasPassedTutorial) {
								GlobalPlayerState.Instance.OnFinishTutorial ();
								GlobalPlayerState.Save ();
						}
						levelConfig.ShowHud ();
				} else {
						FindObjectOfType<MenuManager> ().ShowPauseMenu ();
				}
		}
}
