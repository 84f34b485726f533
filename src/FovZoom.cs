/*
 * Eases the field of view each frame toward zoomFOV while the right button is held or food zoom is
 * on, and back toward initialFOV otherwise. disableFov stops both the player's zoom and its
 * return, and a child camera is kept in step.
 */
using UnityEngine;

public class FovZoom : MonoBehaviour
{
    public float zoomSpeed = 5f;
    public float zoomFOV = 40f;

    bool dontZoom;
    public float initialFOV;

    float fov;

    public Camera childCam;
    public Camera thisCam;
    public bool carCam;
    public bool disableFov;

    public bool foodZoom;
    public bool foodZoomIn;

    void Start()
    {
        // Read from the first child's camera, which the Lerps below also read as current; a car
        // camera always uses 60.
        initialFOV = gameObject.transform.GetChild (0).GetComponent<Camera>().fieldOfView;

        if (carCam)
        {
            initialFOV = 60;
        }
    }

    void Update()
    {
        if (foodZoom)
        {
            FoodFov();
        }

        if (disableFov)
        {
            // A release while blocked still counts, so the view eases back once unblocked.
            dontZoom = GameManager.instance.inputHandler.mouseRightClick;
            return;
        }

        if (GameManager.instance.inputHandler.mouseRightClickDown)
        {
            dontZoom = true;
        }

        if (GameManager.instance.inputHandler.mouseRightClick)
        {
            // Step factor is zoomSpeed times frame time, e.g. 5 × 0.0167 ≈ 0.083 at 60 fps, so
            // from 60 toward 40 the first step is about 1.7 degrees.
            fov = Mathf.Lerp(gameObject.transform.GetChild (0).GetComponent<Camera>().fieldOfView, zoomFOV, zoomSpeed * Time.deltaTime);

            thisCam.fieldOfView = fov;
            if (childCam)
            {
                childCam.fieldOfView = fov;
            }
        }

        if (GameManager.instance.inputHandler.mouseRightClickUp)
        {
            dontZoom = false;
        }

        // dontZoom stays true from press to release, so the view eases back only once the button
        // is up.
        if (!dontZoom)
        {   
            fov = Mathf.Lerp(gameObject.transform.GetChild (0).GetComponent<Camera>().fieldOfView, initialFOV, zoomSpeed * Time.deltaTime);
            
            thisCam.fieldOfView = fov;
            if (childCam)
            {
                childCam.fieldOfView = fov;
            }
        }
    }

    public void FoodFov()
    {
        fov = Mathf.Lerp(gameObject.transform.GetChild (0).GetComponent<Camera>().fieldOfView, zoomFOV, zoomSpeed * Time.deltaTime);

        thisCam.fieldOfView = fov;
        if (childCam)
        {
            childCam.fieldOfView = fov;
        }
    }
}
