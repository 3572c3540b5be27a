/*
 * Runs the tutorial scene. Each frame it checks that the player is holding exactly the active hint
 * areas. While the tutorial runs it swaps the selected craft for a stripped default craft and
 * restores the original afterwards. It can also skip to the loading screen through the scene's
 * SceneTransition.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;


public class TutorialScene : MonoBehaviour
{
    private bool validInput = false;

	public TutorialScene()
	{

	}

    public void Start()
    {
				LanguageInitializer.Init ();
		Analytics.CustomEvent(AnalyticsEvents.START_TUTORIAL, new System.Collections.Generic.Dictionary<string, object>());
        LevelConfig levelConfig = FindObjectOfType<LevelConfig>();
        // The level runs at once, so code gated on RUNNING, such as TrackingRadar, works in the
        // tutorial.
        levelConfig.levelState = LevelConfig.LevelState.RUNNING;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.F))
        {
            StartCoroutine(FindObjectOfType<LevelConfig>().FinishTutorial());
        }

        TutorialHelper[] helpers = FindObjectsOfType<TutorialHelper>();

        // True only if every active helper is held and the pointer count equals the held count.
        // Two held helpers with two touches give true; three touches, or one helper released, give
        // false. With no active helpers and no input, 0 equals 0 and the result is true.
        validInput = true;
        int enabledCount = 0;
        foreach (TutorialHelper helper in helpers) {
            if (helper.gameObject.activeInHierarchy) {
                if (!helper.IsValid()) {
                    validInput = false;
                } else {
                    enabledCount++;
                }
            }
        }

        int inputCount = Input.touchCount;
        // A held mouse button counts as one pointer when there are no touches.
        if (inputCount == 0 && Input.GetMouseButton(0))
            inputCount = 1;

        if (inputCount != enabledCount) {
            validInput = false;
        }
    }

    internal bool IsCorrectInput()
    {
        return validInput;
    }

	int savedArmor;
	int savedPower;
	int savedLadder;
	Choppa savedChoppa;

    internal void OnPlayerSpawn()
    {
        // Save the state of the selected choppa
        GlobalPlayerState state = GlobalPlayerState.Instance;
        CydeVik.Log.DebugLog.Log("Saving choppa {}", state.SelectedChoppa.Name);
        savedArmor = state.SelectedChoppa.Armor;
        savedPower = state.SelectedChoppa.Power;
        savedLadder = state.SelectedChoppa.Ladder;
        savedChoppa = state.SelectedChoppa;

        // If the default craft is the same object as the saved one, zeroing changes it too, but
        // the saved ints put its values back later.
        state.SelectedChoppa = state.GetDefaultChoppa();
        state.SelectedChoppa.Armor = 0;
        state.SelectedChoppa.Power = 0;
        state.SelectedChoppa.Ladder = 0;
    }

    /// <summary>
    /// Must follow OnPlayerSpawn, which fills savedChoppa and the upgrade values written back here.
    /// </summary>
    internal void OnTutorialFinished()
    {
        // Restore the state of the selected choppa
        CydeVik.Log.DebugLog.Log("Restoring choppa {}", savedChoppa.Name);
        GlobalPlayerState state = GlobalPlayerState.Instance;
        state.SelectedChoppa = savedChoppa;
        state.SelectedChoppa.Armor = savedArmor;
        state.SelectedChoppa.Power = savedPower;
        state.SelectedChoppa.Ladder = savedLadder;
		Analytics.CustomEvent(AnalyticsEvents.FINISH_TUTORIAL, new System.Collections.Generic.Dictionary<string, object>());
		}
		
		public void SkipTutorial(){
			GlobalPlayerState.Instance.OnFinishTutorial();
			
			TutorialScene tutorial = FindObjectOfType<TutorialScene> ();
			if (tutorial != null) 
				tutorial.OnTutorialFinished ();
			
			Analytics.CustomEvent (AnalyticsEvents.SKIP_TUTORIAL, new System.Collections.Generic.Dictionary<string, object> ());
			
			SkipTutorialTransition ();
		}

		public void SkipTutorialTransition(){
				SceneTransition trans = FindObjectOfType<SceneTransition>();
				// With fadeOnInit false, the screen stays on the transition's texture until
				// "loadingscreen" replaces the scene.
				trans.fadeOnInit = false;
				trans.noSceneChange = false;
				trans.reverseDirection = false;
				
				// start playing with world
				SelectChoppa.loadedLevel = "testscene";

				trans.initialize("loadingscreen");
		}

}
