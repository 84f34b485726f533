/*
 * Copies the legacy Input API once per frame into read-only properties, so other scripts share one
 * snapshot of axes, cursor, mouse buttons and the Space, G and F keys.
 */
using UnityEngine;

public class InputHandler : MonoBehaviour
{
    // INPUTS
    #region Movement Tracking
    public float horizontalInput { get; private set; }
    public float verticalInput { get; private set; }

    public float mouseX { get; private set; }
    public float mouseY { get; private set; }

    public Vector2 mousePosition { get; private set; }

    public bool mouseLeftClick { get; private set; }
    public bool mouseLeftClickUp { get; private set; }
    public bool mouseLeftClickDown { get; private set; }

    public bool mouseRightClick { get; private set; }
    public bool mouseRightClickUp { get; private set; }
    public bool mouseRightClickDown { get; private set; }

    public bool spaceInput { get; private set; }

    public bool gDown { get; private set;}
    public bool fDown { get; private set; }
    #endregion
    /// <summary>
    /// Latches true on the first left press and is never cleared here.
    /// </summary>
    public bool mouseInteraction;

    void Update()
    {
        // GetAxis values are smoothed and range from -1 to 1.
        horizontalInput = Input.GetAxis("Horizontal");
        verticalInput = Input.GetAxis("Vertical");

        mouseX = Input.GetAxis("Mouse X");
        mouseY = Input.GetAxis("Mouse Y");

        mousePosition = Input.mousePosition;

        mouseLeftClick = Input.GetMouseButton(0);
        // Down and Up flags hold only for the frame of the change; a script whose Update runs
        // before this one sees the previous frame's values.
        mouseLeftClickDown = Input.GetMouseButtonDown(0);
        mouseLeftClickUp = Input.GetMouseButtonUp(0);

        mouseRightClick = Input.GetMouseButton(1);
        mouseRightClickDown = Input.GetMouseButtonDown(1);
        mouseRightClickUp = Input.GetMouseButtonUp(1);

        spaceInput = Input.GetKeyDown(KeyCode.Space);
        gDown = Input.GetKeyDown(KeyCode.G);
        fDown = Input.GetKeyDown(KeyCode.F);

        if (mouseLeftClickDown)
        {
            mouseInteraction = true;
        }
    }
}
