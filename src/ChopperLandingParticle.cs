/*
 * Emits steam and water particles beneath the player, growing stronger as the player gets closer.
 * FixedUpdate keeps this object under the player's x position and measures the distance, searching
 * by the Player tag until a player is found. Update turns that distance into an emission rate for
 * both child systems.
 */
using UnityEngine;
using CydeVik.Log;

public class ChopperLandingParticle : MonoBehaviour
{
  public float distance;
  public float emissionRate;
  public float maxEmissionRate = 20;
  public float minEmissionDistance = 7;
  private Transform playerPos;
  private ParticleSystem steamParticle;
  private ParticleSystem waterParticle;

  // Use this for initialization
  void Start()
  {
    steamParticle = transform.FindChild("ChopperLandingSteamParticle").gameObject.GetComponent<ParticleSystem>();
    waterParticle = transform.FindChild("ChopperLandingWaterParticle").gameObject.GetComponent<ParticleSystem>();
  }

  void FindPlayer()
  {
    var player = GameObject.FindGameObjectWithTag("Player");
    if (player != null)
    {
      playerPos = player.transform;
    }
  }

  // Update is called once per frame
  void Update()
  {
    // The rate is (minEmissionDistance - distance) * 5, clamped to 0..maxEmissionRate. With the
    // defaults, distance 5 gives 10, distance 2 gives 25 capped to 20, and 7 or more gives 0.
    emissionRate = (minEmissionDistance - distance) * 5;
    if (emissionRate < 0)
    {
      emissionRate = 0;
    } else if (emissionRate > maxEmissionRate)
    {
      emissionRate = maxEmissionRate;
    }
    steamParticle.emissionRate = emissionRate;
    waterParticle.emissionRate = emissionRate;
  }

  void FixedUpdate()
  {
    if (playerPos == null)
    {
      FindPlayer();
    } else
    {
      transform.position = new Vector3(playerPos.position.x, transform.position.y, 0);
      distance = Vector3.Distance(playerPos.position, transform.position);
    }
  }
}
