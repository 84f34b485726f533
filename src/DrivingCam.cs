using UnityEngine;

/// <summary>
/// Pitch goes on this transform and yaw on playerBody, and each is clamped to its own limits.
/// </summary>
public class DrivingCam : MonoBehaviour
{

    public float mouseSensitivity = 100f;
    public float xRotation = 15;
    public float yMin = -55;
    public float yMax = 55;
    public float xMin = -30;
    public float xMax = 30;
    public Transform playerBody;
    public float yRotation;
    [HideInInspector] public float rotationX = 0.0f;

    // Update is called once per frame
    void Update()
    {
        // Paused frames skip input entirely, so the view stays put while paused.
        if (GameManager.instance.isPaused)
        { return; }
       
        PerformMouseMove();
    }
    private void PerformMouseMove()
    {
        //control view by mouse movement
        float mouseX = GameManager.instance.inputHandler.mouseX * mouseSensitivity * Time.deltaTime;
        float mouseY = GameManager.instance.inputHandler.mouseY * mouseSensitivity * Time.deltaTime;

        //increases / decreases y
        xRotation -= mouseY;
        //restricts movement to certain value
        xRotation = Mathf.Clamp(xRotation, xMin, xMax);
        yRotation += mouseX;
        // Yaw is clamped rather than wrapped, so with yMax 55 the body never turns past 55
        // degrees.
        yRotation = Mathf.Clamp(yRotation, yMin, yMax);
        //applies to camera transform
        transform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);
        //rotates player on y axis
        playerBody.localRotation = Quaternion.Euler(0f, yRotation, 0f);
    }
}
