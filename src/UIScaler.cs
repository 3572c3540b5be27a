/*
 * Multiplies each listed element's local scale by scaleAmount once at start, so a value of 1
 * leaves the elements unchanged.
 */
using UnityEngine;

public class UIScaler : MonoBehaviour
{
    public GameObject[] uiElements;
    public float scaleAmount;

	void Start ()
    {
	    foreach (var element in uiElements)
        {
            element.transform.localScale *= scaleAmount;
        }
    }
}
