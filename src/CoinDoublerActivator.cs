/*
 * Each frame, shows the coin doubler indicator while the displayed or selected choppa has the
 * doubler, or while the doubler ad timer has time left. SetActive is called only when the state
 * must change.
 */
using UnityEngine;

public class CoinDoublerActivator : MonoBehaviour
{
  public GameObject coinDoublerIndicator;
  public SelectChoppa selectChoppa;

  // Use this for initialization
  void Start()
  {
    // Replaces any inspector value with the scene search result, which is null when no
    // SelectChoppa exists.
    selectChoppa = FindObjectOfType<SelectChoppa>();
  }

  // Update is called once per frame
  void Update()
  {
    var shouldBeActive = false;
    if ((selectChoppa != null && selectChoppa.DisplayedChoppa.CoinDoubler)
        || GlobalPlayerState.Instance.SelectedChoppa.CoinDoubler)
    {
      shouldBeActive = true;
    }
    if (shouldBeActive || Timers.GetRemaining(Timer.COIN_DOUBLER_AD) > 0)
    {
      if (!coinDoublerIndicator.active)
      {
        coinDoublerIndicator.SetActive(true);
      }
    } else if (coinDoublerIndicator.active)
    {
      coinDoublerIndicator.SetActive(false);
    }
  }
}
