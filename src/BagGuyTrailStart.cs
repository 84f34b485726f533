using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;

/// <summary>
/// Walks the character to a window waypoint and, on request, to a second one after a delay.
/// </summary>
public class BagGuyTrailStart : MonoBehaviour
{
    NavMeshAgent navMeshAgent;
    Animator animator;
    public Transform WindowWaypoint;
    public Transform WindowWaypoint2;
    Vector3 lookPos;
    Vector3 navTarget;
    bool moving;
    bool arrived;

    // Start is called before the first frame update
    void Start()
    {
        navMeshAgent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
        //SIT: 1
        //WALK: 0
        animator.SetInteger("State", 1);
    }

    // Update is called once per frame
    void Update()
    {
        if (moving == true)
        {
            // Arrival uses a wide 1.5 unit radius, so he stops and sits up to 1.5 units before the
            // waypoint.
            if (Vector3.Distance(navTarget, transform.position) <= 1.5f)
            {
                // lookPos is one unit ahead along the waypoint's forward, so the character turns
                // to match the waypoint's facing.
                FaceTarget(lookPos);
                moving = false;
                // He stops where he sits down, instead of sliding on to the waypoint.
                navMeshAgent.ResetPath();
                arrived = true;

                animator.SetInteger("State", 1);
            }
        }
        else if (arrived)
        {
            // Seated, he goes on turning a step each frame until he faces along the waypoint.
            FaceTarget(lookPos);
        }
    }

    public void StartWalking()
    {
        SetDestination(WindowWaypoint);
    }

    public void StartWalkingAway()
    {
        StartCoroutine(_StartWalkingAway());
    }

    /// <summary>
    /// The ten second wait runs on this component, so disabling the object before it ends cancels
    /// the walk.
    /// </summary>
    public IEnumerator _StartWalkingAway()
    {
        yield return new WaitForSeconds(10.0f);
        SetDestination(WindowWaypoint2);
    }

    void SetDestination(Transform target)
    {
        moving = true;
        lookPos = target.position + target.forward;
        animator.SetInteger("State", 0);
        animator.applyRootMotion = false;
        navTarget = target.position;
        navMeshAgent.SetDestination(navTarget);
    }

    private void FaceTarget(Vector3 destination)
    {
        Vector3 lookPos = destination - transform.position;
        lookPos.y = 0;
        var rotation = Quaternion.LookRotation(lookPos);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 7.0f * Time.deltaTime);
    }
}
