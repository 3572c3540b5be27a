/*
 * Scrolls the image material's texture horizontally, wrapping x into 0 to 1 at 0.125 per second
 * times the start width over the current width. Doubling the width halves the speed, and y stays
 * as set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollTexture : MonoBehaviour
{
	public float x;
	public float y;

    Image image;
	private float width;

    // Use this for initialization
    void Start()
    {
        image = GetComponent<Image>();
		width = image.rectTransform.sizeDelta.x;
    }

    // Update is called once per frame
    void Update()
    {
    	float currentWidth = image.rectTransform.sizeDelta.x;
        if (currentWidth > 0f)
        {
            x = Mathf.Repeat(x + Time.deltaTime * (width / currentWidth) * 0.125f, 1);
        }
        image.material.mainTextureOffset = new Vector2(x, y);
    }
}
