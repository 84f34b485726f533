/*
 * Walks a figure through waypoints with a NavMeshAgent. StartWalking sends it slowly to
 * duringPeeWaypoint and sets movedToPee. StartWalking2 sends it to runOffWaypoint with switchToWp2
 * set, so on arrival Update chains on to runOffWaypoint2 instead of stopping. When not moving,
 * Update keeps turning it toward towerLookAt every frame.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;

public class BadGuyWatchtower : MonoBehaviour
{
    NavMeshAgent navMeshAgent;
    Animator animator;
    Vector3 navTarget;
    Vector3 lookPos;
    bool moving;

    public Transform duringPeeWaypoint;
    public Transform runOffWaypoint;
    public Transform runOffWaypoint2;
    public Transform towerLookAt;

    public bool movedToPee;
    public bool movedToAway;

    public bool switchToWp2;

    // Start is called before the first frame update
    void Start()
    {
        navMeshAgent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
        animator.SetInteger("State", 1);
    }

    // Update is called once per frame
    void Update()
    {
        if (moving == true)
        {
            // Arrival is judged against the stored destination within 0.1 units, not from the
            // agent's own path state.
            if (Vector3.Distance(navTarget, transform.position) <= 0.1f)
            {
                if (switchToWp2 == false)
                {
                    // Once moving is cleared, the else branch keeps up this turn on later frames.
                    FaceTarget(towerLookAt.position);
                    moving = false;

                    animator.SetInteger("State", 1);
                }
                else
                {
                    // The flag is cleared before rerouting so that the second arrival takes the
                    // stop branch.
                    switchToWp2 = false;
                    SetDestination(runOffWaypoint2);
                }
                
            }
        }
        else
        {
            FaceTarget(towerLookAt.position);
        }
    }

    public void StartWalking()
    {
        SetDestination(duringPeeWaypoint);
        // The speed is set after the path, and it applies to this walk and any later one.
        navMeshAgent.speed = 1.12f;

        movedToPee = true;
    }

    public void StartWalking2()
    {
        SetDestination(runOffWaypoint);
        movedToAway = true;
        switchToWp2 = true;
    }

    void SetDestination(Transform target)
    {
        // Setting moving stops the idle turn toward the tower and turns on the arrival check.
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
