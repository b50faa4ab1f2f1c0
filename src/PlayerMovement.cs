using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    //movement
    public CharacterController controller;
    public Vector3 movement;
    public float playerSpeed;
    public Animator cameraAnimator;

    public bool isWalking = false;

    void Update()
    {
        //controller movement
        float inputHorizontal = Input.GetAxis("Horizontal");
        float inputVertical = Input.GetAxis("Vertical");

        movement = (transform.right * inputHorizontal) + (transform.forward * inputVertical);
        // Speed scales with input, so diagonal input moves about 1.41 times faster.
        controller.Move(movement * playerSpeed * Time.deltaTime);

        //manage the animation controls here;
        //if the player moves at a speed of more than 10, play movement animations
        if (controller.velocity.magnitude > 10f)
            isWalking = true;
        else
            isWalking = false;

        cameraAnimator.SetBool("isWalking", isWalking);
    }
}
