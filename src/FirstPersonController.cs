using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The walking player: WASD through the input axes, mouse look, Shift to sprint, Ctrl to crouch,
/// head bob while moving, and a right-mouse zoom while canZoomIn. The ground under the player
/// picks the walking and sprinting speeds.
/// </summary>
[RequireComponent(typeof(CharacterController))]
public class FirstPersonController : MonoBehaviour
{
    [System.Serializable]
    public class GroundType
    {
        public string tag;
        public float walkSpeed = 2f;
        public float sprintSpeed = 4f;
        /// <summary>
        /// Indoor floors use the indoor sprint bob.
        /// </summary>
        public bool indoor;
    }

    public List<GroundType> GroundTypes = new List<GroundType>
    {
        new GroundType { tag = "Untagged" },
        new GroundType { tag = "Grass" },
        new GroundType { tag = "Wood", indoor = true },
        new GroundType { tag = "Gravel" },
        new GroundType { tag = "Dirt" },
    };

    public Camera playerCamera;

    public float walkSpeed = 2f;
    public float sprintSpeed = 4f;
    public float crouchSpeed = 1f;
    public float mouseSensitivity = 2f;
    public float lookLimit = 80f;
    public float gravity = 9.81f;

    public float walkBobSpeed = 10f;
    public float walkBobAmount = 0.02f;
    public float sprintBobSpeed = 14f;
    public float sprintBobAmount = 0.04f;
    public float iSprintBobSpeed = 14f;
    public float iSprintBobAmount = 0.04f;

    public float standingHeight = 2f;
    public float crouchHeight = 1f;
    public Vector3 standingCenter = Vector3.zero;
    public Vector3 crouchingCenter = new Vector3(0f, 0.5f, 0f);

    public bool canZoomIn = true;
    public float zoomFOV = 30f;
    public float zoomSpeed = 8f;

    public bool isCrouching;
    public bool isSprinting;

    CharacterController characterController;
    float pitch;
    float defaultFOV;
    float defaultCameraY;
    float bobTimer;
    float fallSpeed;

    void Start()
    {
        characterController = GetComponent<CharacterController>();
        defaultFOV = playerCamera.fieldOfView;
        defaultCameraY = playerCamera.transform.localPosition.y;
    }

    void Update()
    {
        // Paused (the phone open), the player stands still like the rest of the game; the zombie
        // game's own scene may have no GameManager.
        if (GameManager.instance != null && GameManager.instance.isPaused) return;
        Look();
        Move();
        Zoom();
    }

    void Look()
    {
        transform.Rotate(0f, Input.GetAxis("Mouse X") * mouseSensitivity, 0f);
        pitch = Mathf.Clamp(pitch - Input.GetAxis("Mouse Y") * mouseSensitivity, -lookLimit, lookLimit);
        if (Input.GetAxis("Mouse Y") != 0)
        {
            playerCamera.transform.localRotation = Quaternion.Euler(pitch, 0f, 0f);
        }
    }

    void Move()
    {
        if (Input.GetKeyDown(KeyCode.LeftControl))
        {
            isCrouching = !isCrouching;
            characterController.height = isCrouching ? crouchHeight : standingHeight;
            characterController.center = isCrouching ? crouchingCenter : standingCenter;
        }

        GroundType ground = Ground();
        isSprinting = !isCrouching && Input.GetKey(KeyCode.LeftShift);
        float speed = isCrouching ? crouchSpeed : isSprinting ? (ground != null ? ground.sprintSpeed : sprintSpeed) : (ground != null ? ground.walkSpeed : walkSpeed);

        Vector3 input = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
        if (input.magnitude > 1f)
        {
            input.Normalize();
        }
        fallSpeed = characterController.isGrounded ? 0f : fallSpeed + gravity * Time.deltaTime;
        characterController.Move((transform.TransformDirection(input) * speed + Vector3.down * fallSpeed) * Time.deltaTime);

        HeadBob(input.magnitude > 0.1f, ground != null && ground.indoor);
    }

    void HeadBob(bool moving, bool indoor)
    {
        Vector3 cameraPosition = playerCamera.transform.localPosition;
        if (!moving)
        {
            bobTimer = 0f;
            cameraPosition.y = Mathf.Lerp(cameraPosition.y, defaultCameraY, Time.deltaTime * walkBobSpeed);
        }
        else
        {
            float bobSpeed = isSprinting ? (indoor ? iSprintBobSpeed : sprintBobSpeed) : walkBobSpeed;
            float bobAmount = isSprinting ? (indoor ? iSprintBobAmount : sprintBobAmount) : walkBobAmount;
            bobTimer += Time.deltaTime * bobSpeed;
            cameraPosition.y = defaultCameraY + Mathf.Sin(bobTimer) * bobAmount;
        }
        playerCamera.transform.localPosition = cameraPosition;
    }

    void Zoom()
    {
        // With an item in hand the right button is the item's: the binoculars zoom the view themselves.
        if (!canZoomIn && Input.GetMouseButton(1)) return;
        float target = Input.GetMouseButton(1) ? zoomFOV : defaultFOV;
        playerCamera.fieldOfView = Mathf.Lerp(playerCamera.fieldOfView, target, Time.deltaTime * zoomSpeed);
    }

    /// <summary>
    /// The ground type whose tag matches the collider under the player, if any.
    /// </summary>
    GroundType Ground()
    {
        if (Physics.Raycast(transform.position + Vector3.up * 0.1f, Vector3.down, out RaycastHit hit, 3f))
        {
            foreach (GroundType groundType in GroundTypes)
            {
                if (hit.collider.gameObject.tag == groundType.tag)
                {
                    return groundType;
                }
            }
        }
        return null;
    }
}
