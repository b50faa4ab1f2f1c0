/*
 * Collects the player's shooting, movement, health and look components from this object in Awake
 * and publishes itself as a static instance. Other scripts reach those components through
 * PlayerManager.instance.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    public static PlayerManager instance;

    public PlayerShooting playerShooting;
    public PlayerMovement playerMovement;
    public PlayerHealth playerHealth;
    public PlayerLook playerLook;

    void Awake() {
        playerShooting = gameObject.GetComponent<PlayerShooting>();
        playerMovement = gameObject.GetComponent<PlayerMovement>();
        playerHealth = gameObject.GetComponent<PlayerHealth>();
        playerLook = gameObject.GetComponent<PlayerLook>();
        // instance is set only after all four references are filled.
        instance = this;
    }
}
