using System;
using UnityEngine;

/// <summary>
/// Once enabled, W/A/S/D walk along the view's horizontal forward and right, and the mouse turns
/// the player and tilts the camera, a child of the player.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    public static PlayerMovement Singleton;

    public Transform cameraTransform;
    public float speed = 2f;
    public float mouseSensitivity = 2f;

    bool movementEnabled;
    float pitch;

    void Awake()
    {
        Singleton = this;
    }

    public void enablePlayerMovement()
    {
        movementEnabled = true;
    }

    void Update()
    {
        if (!movementEnabled)
        {
            return;
        }
        transform.Rotate(0, Input.GetAxis("Mouse X") * mouseSensitivity, 0);
        pitch = Math.Clamp(pitch - Input.GetAxis("Mouse Y") * mouseSensitivity, -80f, 80f);
        cameraTransform.localRotation = Quaternion.Euler(pitch, 0, 0);

        Vector3 forward = transform.forward;
        forward.y = 0;
        forward.Normalize();
        Vector3 right = transform.right;
        right.y = 0;
        right.Normalize();
        Vector3 move = forward * Input.GetAxis("Vertical") + right * Input.GetAxis("Horizontal");
        transform.position += move * speed * Time.deltaTime;
    }
}
