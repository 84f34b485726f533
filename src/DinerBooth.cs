/*
 * Holds the scene references for one diner booth. DinerManager matches clicks to its seatCollider,
 * aims the waitress at movingCam and calls foodTray.EatFood.
 */
using UnityEngine;

public class DinerBooth : MonoBehaviour
{
    public GameObject playerInSeat;
    public new Camera camera;
    public DrivingCam movingCam;
    public GameObject seatCollider;
    public GameObject waitressHere;
    public GameObject playerGetup;
    public FoodTray foodTray;
    public FovZoom fovZoom;
    public FovFood fovFood;
    public MeshRenderer LightLod1;
    public MeshRenderer LightLod2;
    public Material turnOnMaterial;
    public GameObject lightTop;
}
