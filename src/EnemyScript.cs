/*
 * Drives an enemy that waits until the player is within 6 units or inside a 120-degree fan of
 * raycasts. It then chases to hold about 10 units away, turns to face the player and shoots on a
 * cooldown. Once seenPlayer is set it stays set, so movement and shot attempts run every frame
 * after that. Each shot needs the fan to hit the player collider again. A shot damages the player
 * through PlayerManager, shows the shoot sprite and starts a coroutine that re-enables attacks and
 * later restores the idle sprite. Enough damage leads to Die, which leaves a corpse and removes
 * the enemy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyScript : MonoBehaviour
{
    public Rigidbody rb;
    GameObject player;
    
    public GameObject deadBody;
    public SpriteRenderer enemyTexture;
    public Sprite enemyIdleTex;
    public Sprite enemyShootTex;
    
    public bool seenPlayer, canAttack;


    float coneAngle = 120f;    // cone angle in degrees
    float maxDistance = 100f;  // ray length 
    int numOfSteps = 65;       // ray count per cone


    float enemySpeed = 24;
    float distanceFromPlayerToAttack = 10;

    float attackCooldown = 3.2f; // seconds
    int enemyDamage = 5;


    int enemyHealth = 50;

    void Awake()
    {
        player = GameObject.Find("Player");
        canAttack = true;
        rb = GetComponent<Rigidbody>();
        enemyTexture = GetComponentInChildren<SpriteRenderer>();
    }

    void Update()
    {
        if (seenPlayer)
            MoveEnemy();
        else if (Vector3.Distance(transform.position, player.transform.position) < 6 || CheckVision())
        {
            seenPlayer = true;
            MoveEnemy();
        }

        if (seenPlayer == true)
            DamagePlayer();

    }


    public bool CheckVision()
    {

        Vector3 forwardVector = transform.forward;
        // Turns of +60 and -60 degrees about the vertical axis give the two edges of the cone.
        Vector3 leftmostPos = Quaternion.Euler(0, coneAngle * 0.5f, 0) * forwardVector;
        Vector3 rightmostPos = Quaternion.Euler(0, -coneAngle * 0.5f, 0) * forwardVector;

        // Rays are spaced evenly along the straight line between the two edge vectors, not evenly
        // in angle.
        Vector3 stepToBorder = (rightmostPos - leftmostPos) / numOfSteps;

        // The loop runs numOfSteps + 1 times, so 65 steps cast 66 rays, and index 65 lands exactly
        // on the second edge.
        for (int index = 0; index <= numOfSteps; ++index)
        {
            RaycastHit hitInfo;

            // for visualization:)
            Debug.DrawRay(transform.position, rightmostPos * maxDistance, Color.green);
            Debug.DrawRay(transform.position, leftmostPos * maxDistance, Color.green);

            Vector3 newDirection = leftmostPos + stepToBorder * index;
            Debug.DrawRay(transform.position, newDirection * maxDistance, Color.magenta);

            // Only the first collider on each ray counts, so a wall between the enemy and the
            // player blocks that ray.
            if (Physics.Raycast(transform.position, newDirection, out hitInfo, maxDistance))
            {
                if (hitInfo.collider.gameObject.CompareTag("PlayerCollider"))
                {
                    seenPlayer = true;
                    return true;
                }
            }
        }
        
        return false;
    }

    public void MoveEnemy()
    {
        // Flooring both distances leaves a one-unit dead band: any distance from 10 to just under
        // 11 causes no move. For example, 10.7 floors to 10, so the enemy stays put.
        if (Mathf.FloorToInt(Vector3.Distance(transform.position, player.transform.position)) != Mathf.FloorToInt(distanceFromPlayerToAttack))
        {
            if (Vector3.Distance(transform.position, player.transform.position) > distanceFromPlayerToAttack)
            {
                //if distance is more, means have to move forward
                rb.position = Vector3.MoveTowards(transform.position, player.transform.position, enemySpeed * Time.deltaTime);
            }
            // This check runs after any forward step in the same frame.
            if (Vector3.Distance(transform.position, player.transform.position) < distanceFromPlayerToAttack)
            {

                //if distance is less, means have to move backwards
                Vector3 directionFromAgent = transform.position - player.transform.position;
                directionFromAgent.Normalize();
                // The retreat target lies 10 units beyond the current position, directly away from
                // the player, so each frame backs off by at most enemySpeed times deltaTime.
                Vector3 positionToMove = transform.position + directionFromAgent * distanceFromPlayerToAttack;

                //AGENT MOVES TO A FIXED DISTANCE FROM TARGET
                rb.position = Vector3.MoveTowards(transform.position, positionToMove, enemySpeed * Time.deltaTime);
            }
        }
        // RotateTowards turns by at most enemySpeed * deltaTime radians per frame, and the zero
        // magnitude delta keeps forward a unit vector.
        Vector3 newForward = Vector3.RotateTowards(transform.forward, player.transform.position - transform.position, enemySpeed * Time.deltaTime, 0);
        transform.rotation = Quaternion.LookRotation(newForward);
    }

    public void DamagePlayer()
    {
        // Vision is rechecked here, so a player who breaks line of sight stops taking fire while
        // the chase goes on.
        if (canAttack && CheckVision())
        {
            PlayerManager.instance.playerHealth.TakeDamage(enemyDamage);
            canAttack = false;
            enemyTexture.sprite = enemyShootTex;
            AudioManager.instance.PlayAudioClip("enemyShoot", 1, false);
            StartCoroutine(DamageCooldown());
        }
    }

    public IEnumerator DamageCooldown()
    {
        // With the 3.2 s cooldown, attacks come back 3.2 s after a shot and the idle sprite about
        // 2.13 s after that, 5.33 s in total.
        yield return new WaitForSeconds(attackCooldown);
        canAttack = true;
        // The shoot sprite stays for another cooldown/1.5 after attacks re-enable.
        yield return new WaitForSeconds(attackCooldown / 1.5f);
        enemyTexture.sprite = enemyIdleTex;
    }
    
    public void TakeDamage(int dmg)
    {
        // Damage at or above the remaining health kills outright. With 50 health, a 25-point hit
        // leaves 25, and a second 25-point hit goes to Die.
        if (dmg >= enemyHealth)
        {
            Die();
        }
        else
        {
            enemyHealth = enemyHealth - dmg;
            // Integer Range excludes its upper bound, so the clip is one of enemyDamage_0 to
            // enemyDamage_2.
            AudioManager.instance.PlayAudioClip("enemyDamage_" + UnityEngine.Random.Range(0, 3).ToString(), 1, false);

        }
    }

    public void Die()
    {
        Vector3 pos = transform.position;
        // The corpse is placed at a fixed height of 0.25, directly under the enemy's position.
        pos.y = 0.25f;
        Instantiate(deadBody, pos, Quaternion.identity);
        AudioManager.instance.PlayAudioClip("enemyDie_" + UnityEngine.Random.Range(0, 3).ToString(), 1, false);

        // Destroying the object also stops any DamageCooldown coroutine still running on it.
        Destroy(gameObject);
    }   
}
