/*
 * Each frame, moves the object back to its Start position once it is distanceToReset or farther
 * away.
 */
using UnityEngine;

public class ResetPosition : MonoBehaviour
{
    public float distanceToReset = 5f;
    private Vector3 startPosition;

    void Start()
    {
        startPosition = transform.position;
    }

    void Update()
    {
        if (Vector3.Distance(startPosition, transform.position) >= distanceToReset)
        {
            transform.position = startPosition;
        }
    }
}
