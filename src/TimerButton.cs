/*
 * Makes a Button unavailable while a named timer runs, and can restart that timer when the button
 * is clicked. Start sets the first state and may hide the whole object. Update then keeps
 * interactable in line with the remaining time on every frame.
 */
using CydeVik.Log;
using SmartLocalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TimerButton : MonoBehaviour, IPointerClickHandler
{

    public string timerId;
    
    private Button button;

    public bool clickResetsTimer;
    
    public bool requiresAds;
    
    public bool hidesButtonWhenTimerActive;

    public bool forceInteractableToDisabled;
    
    bool adReady = true;

    public void OnPointerClick(PointerEventData eventData)
    {
        // Checking interactable first keeps clicks on a disabled button from restarting a running
        // cooldown.
        if (button.interactable && clickResetsTimer) {
            Timers.ResetTimer(timerId); 
        }
    }

    public void Awake() { }
    
    // Use this for initialization
    void Start()
    {
        button = GetComponent<Button>();
        if (forceInteractableToDisabled) {
            button.interactable = false;
        } else if (Timers.GetRemaining(timerId) > 0) {
            if (hidesButtonWhenTimerActive) {
                // An inactive object gets no Update calls, so it stays hidden until it is
                // activated again.
                gameObject.SetActive(false);
            } else {
                button.interactable = false;
            }
        }
    }

    public void OnEnable()
    {
        if (requiresAds) {
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (forceInteractableToDisabled) {
            button.interactable = false;
        }
        else if (adReady) {
            if (Timers.GetRemaining(timerId) > 0) {
                button.interactable = false;
            } else {
                button.interactable = true;
            }
        } else {
            button.interactable = false;
        }
    }
}
