// Stand-in for the Standard Assets MouseLook: while enabled it turns the player (the object with the
// CharacterController) sideways by "Mouse X", and the camera up and down by "Mouse Y".
using UnityEngine;

public class MouseLook : MonoBehaviour
{
    const float sensitivity = 15, limit = 60;
    float pitch;

    void Update()
    {
        if (GetComponent<CharacterController>())
            transform.Rotate(0, Input.GetAxis("Mouse X") * sensitivity, 0);
        else
        {
            pitch = Mathf.Clamp(pitch + Input.GetAxis("Mouse Y") * sensitivity, -limit, limit);
            transform.localEulerAngles = new Vector3(-pitch, transform.localEulerAngles.y, 0);
        }
    }
}
