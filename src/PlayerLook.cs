/*
 * Locks and hides the cursor. Each frame it then turns the player body about the vertical axis by
 * the horizontal mouse movement, scaled by frame time and a sensitivity of 150.
 */
using UnityEngine;

public class PlayerLook : MonoBehaviour
{
    float mouseSens = 150f;
    float xRotation;
    float yRotation;
    public Transform playerObject;
    
    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    void Update()
    {
        float mouseX = Input.GetAxisRaw("Mouse X") * Time.deltaTime * mouseSens;
        float mouseY = Input.GetAxisRaw("Mouse Y") * Time.deltaTime * mouseSens;

        xRotation -= mouseY;
        xRotation = Mathf.Clamp(xRotation, -90, 90);

        // yRotation is never changed, so this holds the camera's local yaw at zero while the body
        // does the turning.
        transform.localRotation = Quaternion.Euler(0, yRotation, 0);
        playerObject.Rotate(Vector3.up * mouseX);
    }
}
