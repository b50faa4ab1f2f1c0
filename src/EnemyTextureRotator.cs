/*
 * Each frame turns this object about the vertical axis to face the player found through
 * PlayerManager.
 */
using UnityEngine;

public class EnemyTextureRotator : MonoBehaviour
{
    GameObject player;
    
    void Start()
    {
        player = PlayerManager.instance.gameObject;
    }

    void Update()
    {
        Vector3 direction = player.transform.position - transform.position;
        // Dropping the height difference limits the turn to yaw only.
        direction.y = 0;
        transform.rotation = Quaternion.LookRotation(direction);

    }
}
