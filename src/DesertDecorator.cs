using UnityEngine;

public class DesertDecorator : MonoBehaviour
{
    private DesertLand desertLand;

    // Use this for initialization
	void Start ()
	{
        desertLand = GetComponentInChildren<DesertLand>();

	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
