/*
 * Moves one camp cultist in a single scripted walk, triggered from Yarn dialogue through
 * MoveBehindTree, with PlayMid starting the violin cue. SetDestination enables the agent, stores
 * navTarget and sets the moving flag. Update checks that flag every frame. On arrival it switches
 * to standing, stops the footsteps and turns on faceTarget, and from then on the body keeps
 * turning toward lookAt.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Animations.Rigging;
using Yarn.Unity;

public class CultistCamp : MonoBehaviour
{
    public NavMeshAgent navMeshAgent;
    Animator animator;

    Vector3 navTarget;
    Vector3 lookPos;

    bool moving;

    public Transform waypoint1;
    public Transform lookAt;

    public AudioSource whistlingAS;
    public AudioSource footstepsAS;

    public bool faceTarget;

    public AudioSource scaryVoilin;
    public Rig headRig;
    void Start()
    {
        navMeshAgent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
        animator.SetInteger("State", 3);
    }

    void Update()
    {
        // Arrival needs the agent within 0.1 units of navTarget; if it halts farther out, moving
        // stays true and these steps never run.
        if (moving && Vector3.Distance(navTarget, transform.position) <= 0.1f)
        {
            moving = false;
            animator.SetInteger("State", 0);
            footstepsAS.Stop();
            faceTarget = true;
        }

        if (faceTarget)
        {
           FaceTarget(lookAt.position);
        }
    }

    public void StartWhistling()
    {
        whistlingAS.Play();
    }

    [YarnCommand("MoveBehindTree")]
    public void MoveBehindTree()
    {
        SetDestination(waypoint1);
        footstepsAS.Play();
        whistlingAS.Stop();
    }
    [YarnCommand("PlayMid")]
    public void PlayMid()
    {
        scaryVoilin.Play();
    }
    void SetDestination(Transform target, bool? run = null)
    {

        navMeshAgent.enabled = true;


        moving = true;

        lookPos = target.position + target.forward;

        // 1 walks; 0, set on arrival, stands.
        animator.SetInteger("State", 1);
        animator.applyRootMotion = false;

        navTarget = target.position;
        navMeshAgent.SetDestination(navTarget);

        // The head rig drops to weight 0 as the walk starts, and nothing in this class raises it
        // again.
        headRig.weight = 0;

    }

    void FaceTarget(Vector3 destination)
    {
        Vector3 lookPos = destination - transform.position;
        lookPos.y = 0;
        Quaternion rotation = Quaternion.LookRotation(lookPos);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 7f * Time.deltaTime);
    }

}
