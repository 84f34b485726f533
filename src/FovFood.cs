/*
 * Holds the food zoom for the given seconds by setting both flags on the linked FovZoom, then
 * clears them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FovFood : MonoBehaviour
{
    public FovZoom fovZoom;

    public IEnumerator ZoomIn(float duration)
    {
        fovZoom.foodZoom = true;
        fovZoom.disableFov = true;
        yield return new WaitForSeconds(duration);
        fovZoom.foodZoom = false;
        fovZoom.disableFov = false;
    }
}
