/*
 * Moves a cultist after the player on a NavMeshAgent and turns it toward targets. It also has
 * modes for jumpscares and for blending the head rig. Awake sets animator state 5, sets isRunning
 * and calls FollowPlayer, so the cultist heads for the player from its first frame. SetDestination
 * is the only path that gives the agent a target and raises moving. Update then watches for
 * arrival, and while trailEndManager reports chasing or haunting it re-aims at the player every
 * frame. JumpscareMove switches Update to sliding the cultist straight at a point in front of the
 * player.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;
using UnityEngine.Animations.Rigging;

public class CultistTrailEnd : MonoBehaviour
{
    [HideInInspector]
    public NavMeshAgent navMeshAgent;
    [HideInInspector]
    public Animator animator;
    /// <summary>
    /// Last position given to the agent. Update measures the cultist's distance to it to detect
    /// arrival.
    /// </summary>
    private Vector3 navTarget;
    private Vector3 lookPos;
    /// <summary>
    /// Set by SetDestination. Cleared on arrival within 0.4 units, by StopWalking, or by either
    /// jumpscare pose.
    /// </summary>
    private bool moving;
    public AudioSource whistlingAS;
    public AudioSource knifeStabAS;
    public AudioSource realizeAS;

    public bool faceTarget;
    private Transform lookAt;
    public Transform lookAtHead;
    public Rig head;
    public Rig arm;

    public GameObject flashLight;

    public bool isRunning;
    /// <summary>
    /// Call counter shared by FollowPlayer and FollowPlayerChase. Starting at 30 means the first
    /// FollowPlayer call from Awake goes past 10 at once and sets a destination.
    /// </summary>
    public int frameCount = 30;

    private bool jumpscareMovement;
    private Vector3 playerforwardPos;
    /// <summary>
    /// Height captured by JumpscareMove, so the jumpscare slide stays level instead of following
    /// the player's height.
    /// </summary>
    private float yPos;

    private bool followingPlayer;

    public AudioSource runningOnGrassAS;

    public bool isChase;

    public GameObject sickleInHand;
    public GameObject sickleOnBelt;

    public TrailEndManager trailEndManager;

    void Awake()
    {
        navMeshAgent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
        animator.SetInteger("State", 5);
        isRunning = true;
        FollowPlayer();
    }

    void Update()
    {
        // On arrival the cultist either starts turning to its look target or, with no target,
        // drops to animator state 0. Either way the grass footsteps stop.
        if (moving && Vector3.Distance(navTarget, transform.position) <= 0.4f)
        {
            moving = false;
            faceTarget = true;
            if(lookAt == null)
            {
                faceTarget = false;
                animator.SetInteger("State", 0);
            }
            runningOnGrassAS.Stop();
        }

        if(faceTarget)
        {
            FaceTarget(lookAt.position);
        }

        // Each frame the cultist slides at 6.5 units per second toward a point 0.7 units in front
        // of the player. It then resets its y to yPos and turns toward the player.
        if(jumpscareMovement)
        {
            playerforwardPos = GameManager.instance.playerFP.transform.position + GameManager.instance.playerFP.transform.forward * 0.7f;
            transform.position = Vector3.MoveTowards(gameObject.transform.position, playerforwardPos, 6.5f * Time.deltaTime);
            transform.position = new Vector3(gameObject.transform.position.x, yPos, gameObject.transform.position.z);
            FaceTarget(GameManager.instance.playerFP.transform.position);
        }

        // Chasing and haunting both re-target the player's current position every frame, without
        // the frameCount throttling used by FollowPlayer.
        if (trailEndManager.cultistChasing)
        {
            SetDestination(GameManager.instance.playerFP.transform, true);
        }
        if (trailEndManager.cultistHaunting)
        {
            SetDestination(GameManager.instance.playerFP.transform, true);
        }
    }

	public void LookAtPlayer()
    {
        FaceTarget(GameManager.instance.playerFP.transform.position);
    }

    public void LookAtPlayerUnderBed()
    {
        FaceTarget(GameManager.instance.watchTowerManager.playerUnderBed.transform.position);
    }

    public void StopWalking()
    {
        moving = false;
        navMeshAgent.speed = 0f;
        navMeshAgent.Stop();
        animator.SetInteger("State", 0);
    }

    /// <summary>
    /// Throttled follow that acts on every 11th call. From 0 the counter reaches 11 on the eleventh
    /// call, passes 10, resets and re-targets the player. FollowPlayerChase does the same on every
    /// 31st call.
    /// </summary>
    public void FollowPlayer()
    {
        frameCount += 1;
        if (frameCount > 10)
        {
            frameCount = 0;
            isRunning = true;
            followingPlayer = true;
            SetDestination(GameManager.instance.playerFP.transform, true);
        }
    }

    public void FollowPlayerChase()
    {
        frameCount += 1;
        if (frameCount > 30)
        {
            frameCount = 0;
            isRunning = true;
            followingPlayer = false;
            SetDestination(GameManager.instance.playerFP.transform, true);
        }
    }

    public void FollowPlayerUnderBed()
    {
        isRunning = true;
        followingPlayer = true;
        SetDestination(GameManager.instance.watchTowerManager.underBedJumpscarePostion, true);
    }

    public void JumpScarePose()
    {
        moving = false;
        animator.SetInteger("State", 6);
    }

    public void JumpScarePoseUnderBed()
    {
        moving = false;
        animator.SetInteger("State", 11);
    }


    /// <summary>
    /// Enables the agent, clears faceTarget and sends the agent to the target's current position,
    /// with root motion on by default. The optional run argument is not read here; isRunning
    /// decides the gait instead.
    /// </summary>
    private void SetDestination(Transform target, bool? run = null)
    {
        Debug.Log("setdestation to " + target.name);
        faceTarget = false;
        navMeshAgent.enabled = true;
        moving = true;

        lookPos = target.position + target.forward;
        animator.applyRootMotion = true;

        navTarget = target.position;
        navMeshAgent.SetDestination(navTarget);

        // While running, neither branch touches the animator state or agent speed, so root motion
        // stays on. Only walking sets state 1 and speed 1 and turns root motion off.
        if (isRunning)
        {
            if (followingPlayer)
            {

                return;
            }
        }
        else
        {

            animator.SetInteger("State", 1);
            navMeshAgent.speed = 1f;
            animator.applyRootMotion = false;
        }
    }

    /// <summary>
    /// Zeroing y keeps the turn to yaw only. Slerp by 7 * deltaTime covers a fixed share of the
    /// remaining angle each frame, so repeated calls ease toward the target.
    /// </summary>
    private void FaceTarget(Vector3 destination)
    {
        Vector3 lookPos = destination - transform.position;
        lookPos.y = 0;
        Quaternion rotation = Quaternion.LookRotation(lookPos);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 7f * Time.deltaTime);
        return;
    }

    public void JumpscareMove()
    {
        yPos = gameObject.transform.position.y;
        jumpscareMovement = true;
    }

    public void UpdateHeadRig(Rig head, float weight, float duration)
    {
        StartCoroutine(_UpdateHeadRig(head, weight, duration));
    }

    /// <summary>
    /// Blends the rig weight linearly over duration. For example, 0 to 1 over 0.5 s gives about 0.5
    /// after 0.25 s. The final assignment sets the exact weight, and it is the only step when
    /// duration is 0 or less.
    /// </summary>
    private IEnumerator _UpdateHeadRig(Rig head, float weight, float duration)
    {
        float timer = 0;
        float initialWeight = head.weight;
        while (timer < duration)
        {
            timer += Time.deltaTime;
            float val = Mathf.Lerp(initialWeight, weight, timer / duration);
            head.weight = val;
            yield return null;
        }

        head.weight = weight;
    }
}
