/*
 * Polls every frame to decide whether the continue-with-ad button can be pressed. The button is
 * interactable only while adReady is true and LevelConfig.ContinuePossibleWithVideo returns true.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ContinueWithAdButton : MonoBehaviour, IPointerClickHandler
{

    private Button button;
    private LevelConfig levelConfig;
    /// <summary>
    /// This class never writes the flag. While it is false, Update keeps the button disabled
    /// whatever LevelConfig reports.
    /// </summary>
    public bool adReady;

    private void Awake()
    {
        button = GetComponent<Button>();
        levelConfig = FindObjectOfType<LevelConfig>();
    }

    public void OnEnable()
    {
        
    }

    public void OnPointerClick(PointerEventData eventData)
    {
    }

    private void Update()
    {
        if (adReady)
        {
            if (!levelConfig.ContinuePossibleWithVideo())
            {
                button.interactable = false;
            }
            else
            {
                button.interactable = true;
            }
        }
        else
        {
            button.interactable = false;
        }
    }
}
