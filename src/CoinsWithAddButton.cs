/*
 * Plays a purchase effect: every child particle system, plus the coin sound three times 0.125 s
 * apart. It highlights the play button right away, without waiting for the sounds.
 */
using UnityEngine;
using System.Collections;

public class CoinsWithAddButton : MonoBehaviour
{
  private SelectChoppa selectChoppa;
  private AudioSource audioSource;

  // Use this for initialization
  public void Start()
  {
    selectChoppa = FindObjectOfType<SelectChoppa>();
    audioSource = GetComponent<AudioSource>();
  }

  public void PlayCoinEffect()
  {
    var particleSystems = GetComponentsInChildren<ParticleSystem>();
    foreach (var particleSystem in particleSystems)
    {
      particleSystem.Play();
    }
    StartCoroutine(PlaySounds());
    selectChoppa.HighlightPlayButton();
  }

  IEnumerator PlaySounds()
  {
    for (int i = 0; i < 3; i++)
    {
      audioSource.Play();
      yield return new WaitForSeconds(0.125f);
    }
    yield return null;
  }
}
