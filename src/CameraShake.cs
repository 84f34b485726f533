using UnityEngine;

/// <summary>
/// Shakes the camera around its resting position while enabled, and puts it back when disabled.
/// </summary>
public class CameraShake : MonoBehaviour
{
    public float shakeAmount = 0.02f;

    Vector3 restPosition;

    void OnEnable()
    {
        restPosition = transform.localPosition;
    }

    void Update()
    {
        transform.localPosition = restPosition + Random.insideUnitSphere * shakeAmount;
    }

    void OnDisable()
    {
        transform.localPosition = restPosition;
    }
}
