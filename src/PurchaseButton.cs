/*
 * Shows the upgrade price on a module button, reading both paths as integers through
 * PropertySolver every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseButton : PropertySolver {

	private Image image;
	private Button button;
	private Text price;
	public string currentValuePath;
	public string unlockedValuePath;

	SelectChoppa selectChoppa;

	// Use this for initialization
	void Start () 
	{
		image = GetComponent<Image>();
		button = GetComponent<Button>();
		price = GetComponentInChildren<Text>();
		selectChoppa = FindObjectOfType<SelectChoppa>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		var cur = GetIntValue(currentValuePath);
		var unlocked = GetIntValue(unlockedValuePath);

		// The label shows only from the unlocked level up to level 4; for example, current 2 and
		// unlocked 2 show "-" plus GetUpgradeCost(2), and level 5 hides it.
		if(cur >= unlocked && cur < 5)
		{
			price.gameObject.SetActive(true);
			price.text = "-" + selectChoppa.GetUpgradeCost(cur);
			
		}
		else
		{
			price.gameObject.SetActive(false);
		}
	}
}
