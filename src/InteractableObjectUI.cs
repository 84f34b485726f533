using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns the crosshair dot on while the view points at a clickable object within reach.
/// </summary>
public class InteractableObjectUI : MonoBehaviour
{
    public Image dot;
    public LayerMask layerMask = Physics.DefaultRaycastLayers;
    public float reach = 2f;

    void Update()
    {
        dot.enabled = Camera.main != null
            && Physics.Raycast(Camera.main.ScreenPointToRay(GameManager.instance.inputHandler.mousePosition), out RaycastHit hit, reach, layerMask)
            && hit.collider.gameObject.tag == "Clickable";
    }
}
