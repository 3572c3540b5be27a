/*
 * Kills the player when any collider belonging to a PlayerLogic enters this trigger, except
 * colliders tagged "Ladder".
 */
using UnityEngine;

public class DieZone : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collider)
    {        
        // GetComponentInParent checks the collider's own object as well as its parents, so
        // colliders on the player's child objects also count.
        PlayerLogic player = collider.GetComponentInParent<PlayerLogic>();
        if(player != null)
        {
            if(collider.gameObject.tag != "Ladder")
            {
                player.Die();
            }            
        }
    }
}
