/*
 * Selects its upgrade type in the linked selector when the pointer enters this object, so mouse
 * hover and controller input change the same selection.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UpgradeHoverSelector : MonoBehaviour, IPointerEnterHandler
{
    public UpgradeSelector upgradeSelector;
    public UpgradeSelector.UpgradeType type;

    public void OnPointerEnter(PointerEventData eventData)
    {
        upgradeSelector.SetSelectedType(type);
    }

    // Use this for initialization
    void Start ()
    {

    }
	
	// Update is called once per frame
	void Update ()
    {

    }
}
