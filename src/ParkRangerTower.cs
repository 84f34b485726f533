/*
 * Drives a character that first stands under animator state 4. When told, it walks to a downstairs
 * waypoint with a NavMeshAgent and deactivates itself on arrival. Two timed blends run beside
 * this: a spotlight fading up and a head rig weight moving to a target. UpdateHeadRig starts its
 * own coroutine. LightOnBilly is returned as an IEnumerator for the caller to start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Animations.Rigging;
using UnityEngine.SceneManagement;
using Yarn.Unity;

public class ParkRangerTower : MonoBehaviour
{
    // NavMesh and Animator components
    private NavMeshAgent navMeshAgent;
    public Animator animator;

    // Transforms and Vectors
    public Transform lookHere;
    public Vector3 lookHereAtStart;
    private Vector3 navTarget;
    private Vector3 lookPos;

    // Conversation and Lighting
    public bool conversing;
    public Light billyLight;

    // Audio Sources
    public AudioSource takeSuppliesAS;

    // Waypoints
    public Transform waypointDownstairs;

    // Heads rigs
    public Rig head;

    public GameObject suppliesBox;
    public bool walkingDownstairs;

    public AudioSource footsteps;


    // Start is called before the first frame update
    void Start()
    {
        // Get NavMeshAgent and Animator components
        navMeshAgent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();

        animator.SetInteger("State", 4);
    }

    // Update is called once per frame
    void Update()
    {
        if (walkingDownstairs)
        {
            // This check only runs after WalkDownstairs has set navTarget. Within one unit of it
            // the object deactivates, which also stops any coroutines running on it.
            if (Vector3.Distance(navTarget, transform.position) <= 1f) 
            {
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Waits one second, then raises intensity linearly from 0 to 0.35 over three seconds, e.g.
    /// 0.175 at 1.5 s. Lerp clamps its factor, so the last frame lands exactly on 0.35.
    /// </summary>
    public IEnumerator LightOnBilly()
    {
        yield return new WaitForSeconds(1f);


        float timer = 0f;
        float targetValue = 0.35f;

        float newLightValue = 0f;

        var duration = 3;

        while (timer < duration)
        {
            timer += Time.deltaTime;
            newLightValue = Mathf.Lerp(0f, targetValue, timer / duration);
            billyLight.intensity = newLightValue;
            yield return null;
        }

    }

    public void UpdateHeadRig(float weight, float duration)
    {
        StartCoroutine(_UpdateHeadRig(weight, duration));
    }

    private IEnumerator _UpdateHeadRig(float weight, float duration)
    {
        float timer = 0f;
        
        // Blends from the rig's weight at call time. With a duration of 0 the loop is skipped and
        // the line after it sets the target weight at once.
        var initialWeight = head.weight;

        while (timer < duration)
        {
            timer += Time.deltaTime;
            var newWeight = Mathf.Lerp(initialWeight, weight, timer / duration);
            head.weight = newWeight;
            yield return null;
        }

        head.weight = weight;
    }

    public void WalkDownstairs()
    {
        footsteps.Play();
        walkingDownstairs = true;
        SetDestination(waypointDownstairs);
    }

    private void SetDestination(Transform target)
    {
        navMeshAgent.enabled =  true;
        lookPos = target.position + target.forward;

        // State 0 plus root motion off means the NavMeshAgent, not the animation clips, moves the
        // transform.
        animator.SetInteger("State", 0); 
        animator.applyRootMotion = false;
        navTarget = target.position;
        navMeshAgent.SetDestination(navTarget);
    }
}
