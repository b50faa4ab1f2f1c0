/*
 * Heals the player by 75 when a Player-tagged collider enters the trigger while health is below
 * 200, then removes the pack. At full health the pack stays for later.
 */
using UnityEngine;

public class HealthPack : MonoBehaviour
{

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && PlayerManager.instance.playerHealth.playerHealth < 200)
        {
            AudioManager.instance.PlayAudioClip("eatFood", 1, false);
            PlayerManager.instance.playerHealth.Heal(75);
            Destroy(gameObject);
        }
    }
}
