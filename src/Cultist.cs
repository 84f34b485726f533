/*
 * Drives a scripted figure that has a NavMeshAgent and an Animator. Public methods called from
 * outside set a destination and a lookAt transform. Update treats coming within 0.1 units of the
 * destination as arrival, then uses which lookAt was set to choose what happens next: wait, start
 * the drop-animal ritual, hide, wait after the ritual, or vanish. Jumpscare mode skips navigation
 * and slides the body each frame toward a point in front of the player. The head rig's weight is
 * blended by a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Animations.Rigging;

public class Cultist : MonoBehaviour
{
    [HideInInspector]
    public NavMeshAgent navMeshAgent;
    public enum Area
    {
        A,
        B,
        C,
        D,
        E,
        F
    }
    public enum State
    {
        Hiding,
        Walking,
        Crouched,
        WaitingAfterRitual,
        GoDownstairs
    }
    private Animator animator;
    /// <summary>
    /// The point the agent was sent to. Update measures arrival against this stored position rather
    /// than against the agent's own path state.
    /// </summary>
    private Vector3 navTarget;
    private Vector3 lookPos;
    private bool moving;
    public Transform waypointEarly;
    public Transform waypoint1;
    public Transform waypoint1_5;
    public Transform waypoint2;
    public Transform waypoint2_5;
    /// <summary>
    /// Set by the walking and hiding methods. On arrival its identity picks the branch in Update,
    /// and while faceTarget is true the figure turns toward it; null means vanish on arrival.
    /// </summary>
    private Transform lookAt;
    public Transform lookIn1;
    public Transform lookIn1_5;
    public Transform lookIn2;
    public Transform lookIn3;
    public AudioSource footsteps;
    public AudioSource dropAnimalAS;
    public AudioSource crackingAS;
    public AudioSource realizeAS;
    public bool faceTarget;
    private bool walkingEarly;
    private bool walking1;
    /// <summary>
    /// While true, Update moves the body directly each frame, and DropAnimal skips its final walk
    /// downstairs.
    /// </summary>
    public bool jumpscareMovement;
    private Vector3 playerforwardPos;
    /// <summary>
    /// Height captured by JumpscareMove and re-applied every frame of jumpscare movement.
    /// </summary>
    private float yPos;
    public Transform viewPoint;
    public Transform flashLightViewPoint;
    public Rig head;
    public MultiAimConstraint constraint;
    public bool ritualDone;
    public bool walkDownstairs;
    public bool hidingAroundCorner;
    public Area area;
    public State state;
    void Start()
    {
        navMeshAgent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
        animator.SetInteger("State", 3);
    }
    void Update()
    {
        // Arrival is handled once per trip because this block clears moving.
        if (moving && Vector3.Distance(navTarget, transform.position) <= 0.1f)
        {
            moving = false;
            animator.SetInteger("State", 0);
            footsteps.Stop();
            // This is set before the branches; the null branch below turns it off again, which
            // must happen because FaceTarget reads lookAt.position.
            faceTarget = true;
            if (lookAt == lookIn1)
            {
                walkingEarly = true;
            }
            else if(lookAt == lookIn2)
            {
                // Arriving at waypoint1 starts the ritual sequence.
                walking1 = true;
                StartCoroutine(DropAnimal());
            }
            else if (lookAt == lookIn1_5)
            {
                state = State.Hiding;
                animator.SetInteger("State", -1);
                UpdateHeadRig(head, 1f, 0.25f);
            }
            else if (lookAt == lookIn3)
            {
                // The figure stops, whistles and waits here only if WalkDownstairs has not already
                // been requested.
                if (walkDownstairs == false)
                {
                    faceTarget = true;
                    animator.SetInteger("State", -1);
                    state = State.WaitingAfterRitual;
                    GameManager.instance.watchTowerManager.whistlingAS.Play();
                    UpdateHeadRig(head, 1f, 0.25f);
                }
            }
            else if (lookAt==null)
            {
                // The null-lookAt trip comes from StartWalking2. Arrival marks the cultist gone
                // for the watchtower sequence and deactivates the object, which also stops its
                // coroutines.
                faceTarget = false;
                GameManager.instance.watchTowerManager.seq5CultistGone = true;
                gameObject.SetActive(false);
            }
        }

        if (faceTarget) {FaceTarget(lookAt.position);}

        if (jumpscareMovement)
        {
            // The target is 0.7 units in front of the player, approached at 6.5 units per second;
            // at 60 frames per second that is about 0.108 units per frame.
            playerforwardPos = GameManager.instance.playerFP.transform.position + GameManager.instance.playerFP.transform.forward * 0.7f;
            transform.position = Vector3.MoveTowards(gameObject.transform.position, playerforwardPos, 6.5f * Time.deltaTime);
            // The captured height is restored so MoveTowards cannot lift or sink the body toward
            // the player's pivot height.
            transform.position = new Vector3(gameObject.transform.position.x, yPos, gameObject.transform.position.z);
            FaceTarget(GameManager.instance.playerFP.transform.position);
        }
        
    }
    public void JumpscareMove()
    {
        yPos = gameObject.transform.position.y;
        jumpscareMovement = true;
    }
    public void StartWalkingEarly()
    {
        SetDestination(waypointEarly);
        footsteps.Play();
        lookAt = lookIn1;
    }
    
    public void StartWalking()
    {
        SetDestination(waypoint1);
        footsteps.Play();
        faceTarget = false;
        lookAt = lookIn2;
        state = State.Walking;
        hidingAroundCorner = false;
        UpdateHeadRig(head, 0f, 0.25f);
    }
    public void StartWalking2()
    {
        SetDestination(waypoint2);
        footsteps.Play();
        // Footsteps play at half volume on this trip, and later trips do not reset that volume.
        footsteps.volume = 0.5f;
        faceTarget = false;
        lookAt = null;
        hidingAroundCorner = false;
        UpdateHeadRig(head, 0f, 0.25f);
    }
    public void HideAroundCorner()
    {
        SetDestination(waypoint1_5);
        footsteps.Play();
        faceTarget = false;
        lookAt = lookIn1_5;
        hidingAroundCorner = true;
    }
    /// <summary>
    /// Disabling the agent stops navigation on the spot. The next SetDestination enables it again.
    /// </summary>
    public void StandAndWait()
    {
        footsteps.Stop();
        faceTarget = false;
        animator.SetInteger("State", 0);
        moving = false;
        state = State.Hiding;
        navMeshAgent.enabled = false;
        hidingAroundCorner = false;
    }
    /// <summary>
    /// Timeline from arrival: at 0.5 s crouch and cracking sound, at 2.5 s drop sound, at 7.5 s the
    /// skull parent is shown. At 14.5 s, if no jumpscare has begun, the ritual is marked done and
    /// the walk downstairs starts.
    /// </summary>
    IEnumerator DropAnimal()
    {
        yield return new WaitForSeconds(0.5f);
        state = State.Crouched;
        faceTarget = false;
        animator.SetInteger("State", 4);
        crackingAS.Play();
        yield return new WaitForSeconds(2f);
        dropAnimalAS.Play();
        yield return new WaitForSeconds(5f);
        GameManager.instance.watchTowerManager.skullParent.SetActive(true);
       
        yield return new WaitForSeconds(7f);

        if (jumpscareMovement == false)
        {
            ritualDone = true;
            crackingAS.Stop();
            WalkDownstairs();
        }
    }

    /// <summary>
    /// Records the request but moves the figure only once ritualDone is true. If it is called
    /// earlier, the end of DropAnimal calls it again and the walk starts then.
    /// </summary>
    public void WalkDownstairs()
    {
        walkDownstairs = true;
        if (ritualDone)
        {
            animator.SetInteger("State", 0);
            state = State.Walking;
            StartWalking2();
        }
    }
    public void StopWalking()
    {
        moving = false;
        animator.SetInteger("State", 0);
    }
    public void JumpScarePose()
    {
        moving = false;
        animator.SetInteger("State", 6);

    }
    public void StandUp()
    {
        animator.SetInteger("State", 0);
        moving = false;
    }
    public void FollowPlayer()
    {
        SetDestination(GameManager.instance.playerFP.transform,true);
    }
    public void LookAtPlayer()
    {
        FaceTarget(GameManager.instance.playerFP.transform.position);
    }
    /// <summary>
    /// With run null or false, the walk animation is used with root motion off. With true, the run
    /// state is used, agent speed is set to 4 and root motion is turned on. The speed is not set
    /// back on the walking path, so a later walk keeps speed 4.
    /// </summary>
    private void SetDestination(Transform target, bool? run = null)
    {
        navMeshAgent.enabled = true;
        moving = true;
        lookPos = target.position + target.forward;
        if (run == false || run == null)
        {
            animator.SetInteger("State", 1);
            animator.applyRootMotion = false;
        }
        else
        {
            animator.SetInteger("State", 5);
            navMeshAgent.speed = 4f;
            animator.applyRootMotion = true;
        }
        navTarget = target.position;
        navMeshAgent.SetDestination(navTarget);

    }
    private void FaceTarget(Vector3 destination)
    {
        // Height is zeroed so the figure turns only around the vertical axis.
        var lookPos = destination - transform.position;
        lookPos.y = 0;
        var rotation = Quaternion.LookRotation(lookPos);
        // Slerping by 7 × deltaTime each frame eases the turn; at 60 frames per second each frame
        // covers about 12% of the remaining angle.
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 7f * Time.deltaTime);
    }

    /// <summary>
    /// Values 1 to 6 map to A to F; any other value leaves area unchanged.
    /// </summary>
    public void EnterArea(int i)
    {
        switch (i)
        {
            case 1:
                area = Area.A;
                break;
            case 2:
                area = Area.B;
                break;
            case 3:
                area = Area.C;
                break;
            case 4:
                area = Area.D;
                break;
            case 5:
                area = Area.E;
                break;
            case 6:
                area = Area.F;
                break;
        }
    }

    public void UpdateHeadRig(Rig head, float weight, float duration)
    {
        StartCoroutine(_UpdateHeadRig(head, weight, duration));
    }
    /// <summary>
    /// The weight is lerped from its value at the start over duration seconds. For example, 0.25 s
    /// at 60 frames per second takes about 15 steps. The final assignment sets the exact target
    /// after the last frame's ratio passes 1, and a duration of 0 skips the loop and sets it at
    /// once.
    /// </summary>
    private IEnumerator _UpdateHeadRig(Rig head, float weight, float duration)
    {
        float timer = 0.0f;
        float initialWeight = head.weight;
        while (timer < duration)
        {
            timer += Time.deltaTime;
            float adjustedWeight = Mathf.Lerp(initialWeight, weight, timer / duration);
            head.weight = adjustedWeight;
            yield return null;
        }
        head.weight = weight;
    }
}
