/*
 * Runs one member of the cultist crowd, which runs to goToP at Start and can later chase the
 * player, go to the under-bed spot, strike a jumpscare pose or lunge at the player. SetDestination
 * is the one place that picks animator state and agent speed from isRunning and followingPlayer,
 * and it sets the moving flag that Update watches. Arrival is handled in two phases, split by
 * atStartPoint. Only the main attacker calls the watchtower manager's Seq8HuntTriggeredCrowd, two
 * seconds after its first arrival.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Animations.Rigging;
using System.Collections;

public class CultistCrowdSeq8 : MonoBehaviour
{
    /// <summary>
    /// Starting at 30 lets the first FollowPlayer call pass the &gt; 30 test and set a path at
    /// once; after that it sets a new path every 31 calls.
    /// </summary>
    public int frameCount = 30;
    [HideInInspector] public NavMeshAgent navMeshAgent;
    [HideInInspector] public Animator animator;
    Vector3 navTarget;
    Vector3 lookPos;

    bool moving;

    public bool faceTarget;
    Transform lookAt;
    Transform lookAtHead;

    public Rig head;

    public bool isRunning;
    bool followingPlayer;

    bool jumpscareMovement;
    Vector3 playerforwardPos;

    float yPos;

    public Transform goToP;
    public bool mainAttacker;

    public bool atStartPoint;

    public bool stopLooking;

    public bool followPlayer;

    public AudioSource knifeStabAS;
    public AudioSource grassRunAS;

    public GameObject sickle;

    void Start()
    {
        navMeshAgent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
        animator.SetInteger("State", 0);
        // With isRunning true and followingPlayer still false, the SetDestination call below
        // chooses State 5 at speed 5.
        isRunning = true;

        SetDestination(goToP);
    }

    void Update()
    {

        if(!stopLooking)
        {
            LookAtPlayer();
        }
        if (followPlayer)
        {
            FollowPlayer();
        }

        // While seq8JumpscareHaunting is set, arrival checks pause but moving stays true, so they
        // pick up again once it clears.
        if (moving && !GameManager.instance.watchTowerManager.seq8JumpscareHaunting)
        {
           if(!atStartPoint)
            {
                // First phase: reaching goToP within 0.4 units ends the run and sets atStartPoint,
                // so this branch can fire only once.
                if (Vector3.Distance(navTarget, transform.position) <= 0.4f)
                {
                    moving = false;
                    faceTarget = true;
                    faceTarget = false;

                    animator.SetInteger("State", 0);

                    
                    if(mainAttacker && !atStartPoint)
                    {
                        StartCoroutine(StartJumpscare());
                    }

                    grassRunAS.Stop();

                    atStartPoint = true;

                }
            }

            else if(atStartPoint && !mainAttacker)
            {
                // Second phase, for members other than the main attacker: for example, if the last
                // path aimed at a point 10 units away, the member runs until it is 4 units short
                // of it. The main attacker has no stop test after its first arrival.
                if (Vector3.Distance(navTarget, transform.position) <= 4f)
                {
                    grassRunAS.Stop();

                    moving = false;
                    faceTarget = true;
                    faceTarget = false;
                    animator.SetInteger("State", 0);
                }
            }
        }

        if(faceTarget)
        {
            FaceTarget(lookAt.position);
        }


        if(jumpscareMovement)
        {
            // The lunge aims 0.7 units in front of the player's view at 6.5 units per second,
            // about 0.11 units per frame at 60 fps; the height is then pinned to yPos.
            playerforwardPos = GameManager.instance.playerFP.transform.position + (GameManager.instance.playerFP.transform.forward * .7f);

            transform.position = Vector3.MoveTowards(gameObject.transform.position, playerforwardPos,  6.5f * Time.deltaTime);
            transform.position = new Vector3(gameObject.transform.position.x, yPos, gameObject.transform.position.z);

            FaceTarget(GameManager.instance.playerFP.transform.position);
        }
    }

    public void LookAtPlayer()
    {
        FaceTarget(GameManager.instance.playerFP.transform.position);
    }

    public void StopWalking()
    {
        moving = false;
        animator.SetInteger("State", 0);
    }

    IEnumerator StartJumpscare()
    {
        yield return new WaitForSeconds(2f);
        GameManager.instance.watchTowerManager.Seq8HuntTriggeredCrowd();
    }

    public void FollowPlayer()
    {
        frameCount++;
        if (frameCount > 30)
        {
            frameCount = 0;
            isRunning = true;
            followingPlayer = true;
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

    void SetDestination(Transform target, bool? run = null)
    {
        faceTarget = false;
        navMeshAgent.enabled = true;


        moving = true;

        lookPos = target.position + target.forward;

        animator.applyRootMotion = true;

        navTarget = target.position;
        navMeshAgent.SetDestination(navTarget);
        if (isRunning)
        {
            if (!followingPlayer)
            {
                animator.SetInteger("State", 5);
                navMeshAgent.speed = 5f;
            }

            else if (followingPlayer)
            {
                animator.SetInteger("State", 10);
                navMeshAgent.speed = 7f;
            }
        }

        else
        {
            animator.SetInteger("State", 1);
            navMeshAgent.speed = 1f;
            animator.applyRootMotion = false;
        }

        // Paths are set again often during a chase, so the grass clip is started only when it is
        // not already playing instead of restarting each time.
        if(!grassRunAS.isPlaying)
        {
            grassRunAS.Play();
        }

    }
    void FaceTarget(Vector3 destination)
    {
        Vector3 lookPos = destination - transform.position;
        lookPos.y = 0;
        Quaternion rotation = Quaternion.LookRotation(lookPos);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 7f * Time.deltaTime);
    }

    public void JumpscareMove()
    {
        // Height is captured once, when the lunge starts, and Update reuses it every frame.
        yPos = gameObject.transform.position.y;
        jumpscareMovement = true;
    }

    public void UpdateHeadRig(Rig head, float weight, float duration)
    {
        StartCoroutine(_UpdateHeadRig(head, weight, duration));
    }

    /// <summary>
    /// Blends any Rig's weight from its current value to weight. Mathf.Lerp clamps t, so the
    /// overshoot on the last frame stays at the target. A duration of 0 or less skips the loop and
    /// sets the weight at once.
    /// </summary>
    private IEnumerator _UpdateHeadRig(Rig head, float weight, float duration)
    {
        float timer = 0;

        float initialWeight = head.weight;
        while (timer < duration)
        {
            timer += Time.deltaTime;
            float t = timer / duration;
            var w = Mathf.Lerp(initialWeight, weight, t);

            head.weight = w;

            yield return null;
        }

        head.weight = weight;
    }
}
