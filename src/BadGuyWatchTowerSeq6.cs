/*
 * Runs a scripted figure through three moves. StartJumpscare sets animator State 3 and raises
 * runningAtStart, so each Update slides the transform straight toward targetPos1 while turning
 * toward facingPosition, until it stops within 0.5 units and goes back to State 1. WalkAway
 * instead turns on the NavMeshAgent and sends it to the waypoint with root motion off. LightOn and
 * UpdateHeadRig are coroutine fades of the light intensity and the head rig weight, and neither
 * depends on the movement state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;

public class BadGuyWatchTowerSeq6 : MonoBehaviour
{
    NavMeshAgent navMeshAgent;
    public Animator animator;
    Vector3 navTarget;
    Vector3 lookPos;
    bool moving;
    public Light badGuyLight;
    public Transform viewPoint;
    public UnityEngine.Animations.Rigging.Rig head;
    public Transform lookHere;

    public bool walkingBack;
    public Transform waypoint;

    public Transform targetPos1;
    public Transform facingPosition;
    public bool runningAtStart;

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
        if (runningAtStart)
        {
            // At 3 units per second and 60 fps, each frame moves 0.05 units, and MoveTowards never
            // passes the target.
            float moveDistance = 3.0f * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, targetPos1.position, moveDistance);
            FaceTarget(facingPosition.position);

            // Once runningAtStart is false, Update does nothing until StartJumpscare is called
            // again.
            if (Vector3.Distance(targetPos1.position, transform.position) <= 0.5f)
            {
                runningAtStart = false;
                animator.SetInteger("State", 1);
                // Root motion is turned back on so the animation drives position again after the
                // scripted slide ends.
                animator.applyRootMotion = true;
            }
        }
    }

    /// <summary>
    /// Height is dropped so the turn is only about the vertical axis. Slerp covers 7 × deltaTime of
    /// the remaining angle, which is about 0.117 at 60 fps, so the turn eases in and needs a call
    /// every frame to finish.
    /// </summary>
    private void FaceTarget(Vector3 destination)
    {
        Vector3 lookPos = destination - transform.position;
        lookPos.y = 0;
        var rotation = Quaternion.LookRotation(lookPos);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 7.0f * Time.deltaTime);
    }

    /// <summary>
    /// The caller must start this with StartCoroutine. After a 1 s wait, intensity rises linearly
    /// over 3 s; for example, at timer 1.5 it is 0.5. Mathf.Lerp clamps t, so an overshooting last
    /// frame still gives 1.
    /// </summary>
    public IEnumerator LightOn()
    {
        yield return new WaitForSeconds(1.0f);
        float timer = 0.0f;
        float lerpedAmount = 0.0f;

        while (timer < 3.0f)
        {
            timer += Time.deltaTime;

            lerpedAmount = Mathf.Lerp(0.0f, 1.0f, timer / 3.0f);

            badGuyLight.intensity = lerpedAmount;
            yield return null;
        }
    }

    public void UpdateHeadRig(float weight, float duration)
    {
        StartCoroutine(_UpdateHeadRig(weight, duration));
    }

    /// <summary>
    /// The fade starts from the weight the rig has now, so calls chain smoothly. With a duration of
    /// 0 the loop is skipped and the final assignment snaps straight to the target.
    /// </summary>
    IEnumerator _UpdateHeadRig(float weight, float duration)
    {
        float timer = 0.0f;
        float initialWeight = head.weight;
        float lerpedAmount = 0.0f;

        while (timer < duration)
        {
            timer += Time.deltaTime;

            lerpedAmount = Mathf.Lerp(initialWeight, weight, timer / duration);

            head.weight = lerpedAmount;
            yield return null;
        }
        head.weight = weight;
    }

    public void WalkAway()
    {
        walkingBack = true;
        SetDestination(waypoint);
    }

    void SetDestination(Transform target)
    {
        // The agent is enabled before it is given a path.
        navMeshAgent.enabled = true;
        // lookPos is one unit ahead of the waypoint along its forward direction.
        lookPos = target.position + target.forward;
        animator.SetInteger("State", 0);
        // Root motion is off so the agent, not the animation, moves the body while walking.
        animator.applyRootMotion = false;
        navTarget = target.position;
        navMeshAgent.SetDestination(navTarget);
    }

    public void StartJumpscare()
    {
        // State 3 goes with the runningAtStart slide that Update carries out.
        animator.SetInteger("State", 3);
        runningAtStart = true;
    }

}
