/*
 * Pure data: a water object, a fill sound and an isfilled flag.
 */
using UnityEngine;

public class WaterPot : MonoBehaviour
{
    public GameObject water;
    public AudioSource bucketFillAS;
    public bool isfilled;
}
