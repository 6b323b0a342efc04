// Stand-in for the Standard Assets CharacterMotor: while enabled and allowed to, it moves the
// CharacterController from the Horizontal and Vertical axes at the speeds set, with gravity, and
// jumps on the Jump button in the frame after it goes down. While grounded it presses down by a step, so it keeps to the ground.
using System;
using UnityEngine;

public class CharacterMotor : MonoBehaviour
{
    [Serializable]
    public class CharacterMotorMovement
    {
        public float maxForwardSpeed = 10, maxBackwardsSpeed = 10, maxSidewaysSpeed = 10;
        public float gravity = 20;
    }

    [Serializable]
    public class CharacterMotorJumping
    {
        public bool enabled = true;
        public float baseHeight = 1;
    }

    public bool canControl = true;
    public bool inputJump;
    public CharacterMotorMovement movement = new CharacterMotorMovement();
    public CharacterMotorJumping jumping = new CharacterMotorJumping();
    float fallSpeed;
    bool jumpAsked;
    const float stepOffset = 0.3f;

    void Update()
    {
        var controller = GetComponent<CharacterController>();
        if (!controller.enabled) return;
        float side = canControl ? Input.GetAxis("Horizontal") : 0, ahead = canControl ? Input.GetAxis("Vertical") : 0;
        var walk = transform.TransformDirection(side * movement.maxSidewaysSpeed, 0,
            ahead * (ahead > 0 ? movement.maxForwardSpeed : movement.maxBackwardsSpeed));
        if (controller.isGrounded)
            fallSpeed = canControl && jumping.enabled && jumpAsked ? -(float)Math.Sqrt(2 * movement.gravity * jumping.baseHeight) : 0;
        jumpAsked = Input.GetButtonDown("Jump");
        fallSpeed += movement.gravity * Time.deltaTime;
        var press = controller.isGrounded && fallSpeed > 0 ? Vector3.up * stepOffset : Vector3.zero;
        controller.Move((walk - Vector3.up * fallSpeed) * Time.deltaTime - press);
    }
}
