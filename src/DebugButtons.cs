/*
 * Provides debug actions for UI buttons: resetting saved progress and granting 100 coins. After
 * each action, the matching scene component is refreshed if one exists.
 */
using UnityEngine;

public class DebugButtons : MonoBehaviour
{
    public void ResetProgress()
    {
        GlobalPlayerState.ResetProgress();
        SelectChoppa choppaSelectionScript = FindObjectOfType<SelectChoppa>();
        if(choppaSelectionScript)
        {
            choppaSelectionScript.OnResetProgress();
        }
    }

    public void Coins()
    {
        // The live coin total and the coin statistic are both raised by 100, so they stay in step.
        GlobalPlayerState.Instance.coins += 100;
        StatsUtil.AddInt(StatsUtil.Stat.COINS, 100);
        CoinTextUpdater coinUpdaterScript = FindObjectOfType<CoinTextUpdater>();
        if(coinUpdaterScript)
        {
            coinUpdaterScript.UpdateCoinText();
        }
    }

}
