/*
 * Keeps the player's health between 0 and 200 and copies it into a slider and a text label after
 * each change. Heal caps at 200. TakeDamage subtracts until a hit would empty the health, and
 * Death then runs once, when health first reaches 0.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour
{
    public TextMeshProUGUI healthText;
    public Slider healthBar;
    public int playerHealth;

    void Awake()
    {
        // Only the slider is looked up by object name; healthText comes from its serialized field.
        healthBar = GameObject.Find("Health Bar").GetComponent<Slider>();
        playerHealth = 200;
    }

    public void UpdateHealthUI()
    {
        healthBar.value = playerHealth;
        healthText.text = healthBar.value.ToString();
    }

    public void Heal(int healAmount)
    {
        // For example, 150 health healed by 75 gives 200, not 225.
        if (playerHealth + healAmount > 200)
            playerHealth = 200;
        else
            playerHealth = playerHealth + healAmount;

        UpdateHealthUI();
    }

    public void TakeDamage(int dmg)
    {
        Debug.Log("Damage Taken: " + dmg.ToString() + " HP: " + playerHealth.ToString() );
        // Damage equal to or above current health empties it and goes to Death, once.
        if (playerHealth > dmg)
        {
            playerHealth = playerHealth - dmg;
            UpdateHealthUI();
        }
        else if (playerHealth > 0)
        {
            playerHealth = 0;
            Death();
        }
    }

    public void Death()
    {
        AudioManager.instance.PlayAudioClip("playerDeath_" + UnityEngine.Random.Range(0, 4).ToString(), 1, false);
        UpdateHealthUI();
        Debug.Log("Player died!");
       
    }
}
