/*
 * Moves a projectile toward the spot where the player stood when it spawned. It is destroyed when
 * it arrives or when it touches anything tagged neither PlayerCollider nor Enemy, and a
 * PlayerCollider hit deals 65 damage through PlayerManager.
 */
using UnityEngine;

public class ArcherBullet : MonoBehaviour
{
    Vector3 targetPos;
    Vector3 startingPos;
    Vector3 direction;
    float bulletSpeed = 6.5f;
    int bulletDamage = 65;

    void Start()
    {
        targetPos = PlayerManager.instance.gameObject.transform.position;
    }

    void Update() {
        // MoveTowards returns the target itself once it is within one frame's step, so this test
        // eventually fails and Explode runs.
        if (transform.position != targetPos)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPos, bulletSpeed * Time.deltaTime);
        }
        else
            Explode();
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log(other);
        if (other.CompareTag("PlayerCollider"))
        {
            PlayerManager.instance.playerHealth.TakeDamage(bulletDamage);
        }
        else if (!other.CompareTag("Enemy"))
        {
            Explode();
        }
    }

    void Explode() {
        Destroy(gameObject);

    }
}
