/*
 * Displays the coin count, loaded from GlobalPlayerState and then raised as coins arrive, with a
 * scale pulse for each increase and a red flash on request.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CoinTextUpdater : MonoBehaviour
{
  private Text text;
  private int coins;
  private Tweener tween;
  private Tweener colorTween;

  // Use this for initialization
  void Start()
  {
    text = GetComponent<Text>();

    UpdateCoinText();
  }

  // Update is called once per frame
  void Update()
  {

  }

  internal void UpdateCoinText()
  {
    this.coins = GlobalPlayerState.Instance.coins;
    text.text = coins.ToString();
  }

  internal void IncreaseCoinText(int amount)
  {
    // Killing the running pulse and resetting the scale to 1 keeps quick successive coins from
    // compounding. Each pulse scales to 2 and back in 0.5 s.
    if (tween != null)
    {
      tween.Kill(false);
      text.transform.localScale = new Vector3(1, 1, 1);
    }
    tween = text.transform.DOScale(new Vector3(2, 2, 2), 0.25f)
      .SetEase(Ease.OutCubic)
      .SetLoops(2, LoopType.Yoyo);
    // Changes only the displayed count, not GlobalPlayerState.
    this.coins += amount;
    text.text = coins.ToString();
  }

  internal void FlashRed()
  {
    if (colorTween != null)
    {
      colorTween.Kill(false);
    }
    text.color = Color.red;
    colorTween = text.DOColor(Color.white, 2.5f);
  }
}
