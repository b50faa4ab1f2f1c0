/*
 * Exposes a static instance holding the key objects the player has collected. KeyHandler adds to
 * this list, and DoorScript checks it to decide whether a locked door opens.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerInteract : MonoBehaviour
{    
    public static PlayerInteract instance;

    public List<GameObject> keys = new List<GameObject>();

    private void Awake() {
        instance = this;
    }

    public void PickupKey(GameObject key)
    {
        keys.Add(key);
        Destroy(key);
        
    }
}
