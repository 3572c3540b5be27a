/*
 * Drives the free-gift button. Clicking it after the cooldown has run out gives coins, saves,
 * plays effects and sounds, restarts the cooldown and schedules a notification for when the next
 * gift is due. Each frame, the child sparkle's emission follows the button's interactable state.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using SmartLocalization;

public class GiftButton : MonoBehaviour
{

    private AudioSource audioSource;
    private Button button;
    private ParticleSystem uiSparkle;
    private float emissionRate;

    private FinishedMenu finishedMenu;

    public void Start()
    {
        finishedMenu = FindObjectOfType<FinishedMenu>();
        audioSource = GetComponent<AudioSource>();
        button = GetComponent<Button>();
        // Needs a child named UISparkle that has a ParticleSystem. Its emission rate from the
        // scene is kept as the rate to restore.
        uiSparkle = transform.FindChild("UISparkle").GetComponent<ParticleSystem>();
        emissionRate = uiSparkle.emissionRate;
    }

    public void GiveFreeGift()
    {
        if (Timers.GetRemaining(Timer.FREE_GIFT_COOLDOWN) <= 0)
        {
            // GiveCoins skips the coin rate, so the gift is exactly 50 coins even while a doubler
            // is active.
            GlobalPlayerState.Instance.GiveCoins(50);
            GlobalPlayerState.Save(); // save gold reward on clicking gift button

            FindObjectOfType<CoinTextUpdater>().UpdateCoinText();

            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
            {
                ps.Play();
            }

            StartCoroutine(PlaySounds());

            Timers.ResetTimer(Timer.FREE_GIFT_COOLDOWN);
            // Read after the reset, the remaining time is the full cooldown. It is added to now as
            // ticks to time the notification.
            PushNotificationUtil.SendNotification(LanguageManager.Instance.GetTextValue(Constants.FREE_GIFT_AVAILABLE), DateTime.Now.AddTicks(Timers.GetRemaining(Timer.FREE_GIFT_COOLDOWN)), false, Constants.FREE_GIFT_ID);

            finishedMenu.HighlightPlayButton();
        }
    }

    IEnumerator PlaySounds()
    {
        int playCount = 0;
        // Plays the clip three times, 0.125 seconds apart.
        while (playCount < 3)
        {
            audioSource.Play();
            yield return new WaitForSeconds(0.125f);
            playCount++;
        }
        yield return null;
    }

    void Update()
    {
        // The rate is written only when it differs, switching between the saved rate and zero.
        if (button.interactable)
        {
            if (uiSparkle.emissionRate != emissionRate)
            {
                uiSparkle.emissionRate = emissionRate;
            }
        }
        else if (uiSparkle.emissionRate != 0)
        {
            uiSparkle.emissionRate = 0;
        }
    }
}
