/*
 * Slides a door down by 4 units while the player is within 6.5 units horizontally, slides it back
 * up when they leave, and plays a sound as each movement starts. A door that needs a key tints its
 * first child to the key's sprite colour and opens only once that key is in PlayerInteract's list;
 * on other doors the child is destroyed. Both end positions are recorded in Awake, so the door
 * must start closed.
 */
using UnityEngine;

public class DoorScript : MonoBehaviour
{
    GameObject player;
    public bool requiresKey;
    public GameObject key;
    public Vector3 posWhenOpen, originalLoc;
    
    bool playedLockedSound = false;

    void Awake()
    {
        if (requiresKey)
            transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().color = key.GetComponent<SpriteRenderer>().color;
        else
            Destroy(transform.GetChild(0).gameObject);
        player = GameObject.Find("Player");
        originalLoc = transform.position;
        posWhenOpen = transform.position;
        posWhenOpen.y = posWhenOpen.y - 4;
    }

    void Update() {
        Vector3 playerPos = player.transform.position;
        Vector3 doorPos = transform.position;
        // Setting both heights to 1 makes the range check ignore vertical offset, including the
        // door's own 4-unit drop while open.
        playerPos.y = 1;
        doorPos.y = 1;

        if (Vector3.Distance(playerPos, doorPos) < 6.5f)
        {
            if (!requiresKey)
            {
                OpenDoor();
            }
            else
            {
                if (PlayerInteract.instance.keys.Contains(key))
                {
                    OpenDoor();
                }
                else
                {
                    if (!playedLockedSound)
                    {
                        AudioManager.instance.PlayAudioClip("doorLocked", 1, false);
                        // The flag is never cleared, so the locked sound plays only on the first
                        // approach.
                        playedLockedSound = true;
                    }
                }
            }
        }
        else
            CloseDoor();
        

    }

    public void OpenDoor()
    {
        // The sound plays only on the frame that leaves the exact closed position, which is the
        // first frame of an opening.
        if (transform.position == originalLoc)
            AudioManager.instance.PlayAudioClip("doorOpen", 1, false);
        transform.position = Vector3.MoveTowards(transform.position, posWhenOpen, 6.5f * Time.deltaTime);
    }

    public void CloseDoor()
    {
        // Likewise, the closing sound plays only when the door starts back from its fully open
        // position.
        if (transform.position == posWhenOpen)
            AudioManager.instance.PlayAudioClip("doorClose", 1, false);
        transform.position = Vector3.MoveTowards(transform.position, originalLoc, 6.5f * Time.deltaTime);
    }
}
