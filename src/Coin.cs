/*
 * Animates a collected coin: it pops up and grows, flies toward the CoinText UI element, then
 * shrinks away, adds one to the counter and destroys itself. Start launches the pop tweens and the
 * sound. Update advances the phases by elapsed stateTime, and SetDelay shifts every phase to
 * stagger several coins.
 */
using UnityEngine;
using DG.Tweening;
using CydeVik.Log;


public class Coin : MonoBehaviour
{
  private RectTransform coinText;
  private float stateTime;
  CoinTextUpdater coinTextUpdater;
  private Vector3 originalScale;
  private bool isDead;

  // Use this for initialization
  void Start()
  {
    GameObject coinTextObject = GameObject.Find("CoinText");
    if (coinTextObject != null) { coinText = coinTextObject.transform as RectTransform; }
    GetComponent<TrailRenderer>().enabled = false;
    originalScale = transform.localScale;
    transform.DOScale(originalScale + new Vector3(10, 10, 0), 0.5f).SetEase(Ease.InOutCubic);
    transform.DOMove(transform.position + new Vector3(0, 2, 0), 0.5f).SetEase(Ease.InOutCubic);
    coinTextUpdater = FindObjectOfType<CoinTextUpdater>();
    GetComponent<AudioSource>().PlayDelayed(0);
  }

  public void SetDelay(float delay)
  {
    // A negative stateTime postpones the later phases, so SetDelay(0.2) starts the flight at 0.7 s
    // and the shrink at 1.7 s. It uses originalScale, which Start sets, so it should be called
    // after Start has run.
    stateTime -= delay;
    DOTween.Kill(transform);
    transform.DOScale(originalScale + new Vector3(10, 10, 0), 0.5f).SetEase(Ease.InOutCubic).SetDelay(delay);
    transform.DOMove(transform.position + new Vector3(0, 2, 0), 0.5f).SetEase(Ease.InOutCubic).SetDelay(delay);
    GetComponent<AudioSource>().Stop();
    GetComponent<AudioSource>().PlayDelayed(delay);
  }

  private void AddScore()
  {
    if (coinTextUpdater != null)
    {
      coinTextUpdater.IncreaseCoinText(1);
    } else
    {
      DebugLog.Log("Unable to find CoinTextUpdate");
    }
  }

  // Update is called once per frame
  void Update()
  {
    stateTime += Time.deltaTime;

    if (stateTime >= 0.5f)
    {
      GetComponent<TrailRenderer>().enabled = true;
      Vector2 coinPosition = coinText == null ? new Vector2(0, 0) : (Vector2)coinText.position;
      Vector3 targetPos = new Vector3(coinPosition.x, coinPosition.y, transform.position.z);
      // Covers 5 * deltaTime of the remaining distance each frame; with no CoinText object the
      // target is the world origin.
      transform.position = Vector3.Lerp(transform.position, targetPos, 5 * Time.deltaTime);
    }

    if (stateTime >= 1.5f && !isDead)
    {
      // isDead stops the shrink tween from being started again on later frames; the score is added
      // when that tween completes.
      isDead = true;
      transform.DOScale(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.InOutCubic).OnComplete(() => { DestroyAfterTween(); });
    }
  }

  public void DestroyAfterTween()
  {
    AddScore();
    Destroy(this.gameObject);
  }
}
