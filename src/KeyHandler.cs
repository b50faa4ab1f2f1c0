/*
 * When a Player-tagged collider enters the trigger, plays a pickup sound and hands this key object
 * to PlayerInteract, which records it.
 */
using UnityEngine;

public class KeyHandler : MonoBehaviour
{   
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            AudioManager.instance.PlayAudioClip("keyPickup", 1, false);
            PlayerInteract.instance.PickupKey(gameObject);
        }
    }
}
