/*
 * On a left click while shooting is allowed, casts a ray forward from the main camera and shows
 * the firing sprite. An Enemy-tagged hit takes 25 damage with blood particles, and a Wall-tagged
 * hit spawns debris. A coroutine then blocks further shots for 0.5 s before restoring the idle
 * sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerShooting : MonoBehaviour
{
    public GameObject debrisParticles;
    public GameObject bloodParticles;
    int playerDamage = 25;

    public Image gunTexture;
    public Sprite gunIdle;
    public Sprite gunShoot;

    public bool canShoot;
    public RaycastHit hit;

    void Awake(){
        canShoot = true;
    }
    void Update()
    {
        // Shoot 
        if (Input.GetMouseButtonDown(0) && canShoot)
        {      
            Shoot();
        }

    }

    void Shoot()
    {
        // The cooldown starts before the ray is cast, so canShoot is already false and a miss
        // still costs the full 0.5 s.
        StartCoroutine(GunCooldown());
        gunTexture.sprite = gunShoot;
        AudioManager.instance.PlayAudioClip("gunShoot", 1, false);

        // No maximum distance is given, so the ray has unlimited range and only the first collider
        // it hits counts.
        if (Physics.Raycast(Camera.main.gameObject.transform.position, Camera.main.gameObject.transform.TransformDirection(Vector3.forward), out hit))
        {

            var hitObject = hit.collider.gameObject;
            if (hitObject.CompareTag("Enemy"))
            {
                // An Enemy-tagged collider needs an EnemyScript on the same object for this call.
                hitObject.GetComponent<EnemyScript>().TakeDamage(playerDamage);
                Instantiate(bloodParticles, hit.point, Quaternion.identity);
            }
            else if (hitObject.CompareTag("Wall"))
            {
                Instantiate(debrisParticles, hit.point, Quaternion.identity);
            }
        }
    }

    public IEnumerator GunCooldown() {
        canShoot = false;
        yield return new WaitForSeconds(0.5f);
        // The shoot sprite is shown for exactly the 0.5 s cooldown.
        gunTexture.sprite = gunIdle;
        canShoot = true;
    }
}
