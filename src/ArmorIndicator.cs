/*
 * Shows the player's remaining armor as a row of child images, filled or empty, and hides slots
 * beyond the selected choppa's armor capacity.
 */
using UnityEngine;
using CydeVik.Log;

public class ArmorIndicator : MonoBehaviour
{
  public Sprite armorEnabledSprite;
  public Sprite armorDisabledSprite;
  public int armorValue;

  // Use this for initialization
  void Start()
  {

  }

  public void UpdateArmor(int health)
  {
    // Armor is health minus one. With health 3 and capacity 4, images 0 and 1 are filled, 2 and 3
    // are empty and the rest are hidden; health 0 leaves every image unchanged.
    armorValue = health - 1;
    if (armorValue >= 0)
    {
      UnityEngine.UI.Image[] armorImages = GetComponentsInChildren<UnityEngine.UI.Image>();
      int indicator = 0;
      foreach (UnityEngine.UI.Image armorImage in armorImages)
      {
        if (indicator < armorValue)
        {
          armorImage.sprite = armorEnabledSprite;
        } else
        {
          armorImage.sprite = armorDisabledSprite;
        }
        if (indicator + 1 > GlobalPlayerState.Instance.SelectedChoppa.Armor)
        {
          armorImage.gameObject.SetActive(false);
        }
        indicator++;
      }
    }
  }
}
