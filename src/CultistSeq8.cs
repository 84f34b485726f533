using UnityEngine;
using UnityEngine.AI;
using System;
using UnityEngine.Animations.Rigging;
using System.Collections;

public class CultistSeq8 : MonoBehaviour
{

    public enum Area
    {
        A,
        B,
        C,
        D,
        E,
        F,
        G,
        H,
        I,
        J,
        K
    }
    
    [HideInInspector] public NavMeshAgent navMeshAgent;
    [HideInInspector] public Animator animator;
    /// <summary>
    /// The last position given to the agent; arrival is measured against this value.
    /// </summary>
    Vector3 navTarget;
    Vector3 lookPos;

    bool moving;

    public AudioSource footstepsStairs;
    public AudioSource footstepsInside;
    public AudioSource whistlingAS;
    public AudioSource knifeStabAS;
    public AudioSource realizeAS;

    public bool faceTarget;
    /// <summary>
    /// lookAt is both the Transform the body turns toward and the key Update uses to tell which leg
    /// just ended, so each method that starts a new leg assigns it next to its SetDestination call.
    /// </summary>
    Transform lookAt;
    Transform lookAtHead;

    public Rig head;
    public Rig arm;
    public Transform outsideDoorWaypoint;
    public Transform lookInDoor;

    public Transform i1Waypoint;
    public Transform lookInI1;
    public Transform i2Waypoint;
    public Transform lookInI2;
    public Transform i3Waypoint;
    public Transform lookInI3;

    public Transform xWaypoint;
    public Transform lookInX;

    public Transform j1Waypoint;
    public Transform lookInJ1;
    public Transform j2Waypoint;
    public Transform lookInJ2;
    public Transform j3Waypoint;
    public Transform lookInJ3;

    public Transform yWaypoint;
    public Transform lookInY;

    public GameObject flashLight;

    /// <summary>
    /// Read only when isChase is set, and then it overrides both the normal running speed and the
    /// test speed.
    /// </summary>
    public float chaseSpeed = 2f;
    /// <summary>
    /// Starting at 30 lets the first FollowPlayer or FollowPlayerChase call pass its threshold and
    /// set a path at once.
    /// </summary>
    public int frameCount = 30;
    
    public bool isRunning;
    bool jumpscareMovement;
    Vector3 playerforwardPos;

    float yPos;

    public AudioSource woodCreakAS;
    public AudioClip[] woodCreakClips;

    bool stairsUpFootstepsStarted;
    bool stairsDownFootstepsStarted;

    bool followingPlayer;

    public bool isGoingToX;
    public bool isAtX;

    public Transform portaPottyStartPos;

    public AudioSource grassFootsteps;
    public AudioSource runningOnStairsAS;
    public AudioSource runningOnGrassAS;

    public bool isChase;
    public GameObject sickle;

    public Area area;

    public bool isFacingUnderBed;

    [Space(20)]
    [Header("TEST ONLY")]

    public bool speedUpCultit;
    public TestingWatchTower testing;
    void Awake()
    {
        
        navMeshAgent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
        animator.SetInteger("State", 3);

        // Unless the testing state asks to begin with the cultist at X, the run to the door starts
        // on wake; otherwise no leg starts here and moving stays false.
        if(TestingWatchTower.instance.testingState != TestingWatchTower.TestingState.StartSequence8CultistAtX)
        {
            RunUpstairs();
        }
        
    }

    void Update()
    {
        // Runs before the other facing steps, so a later FaceTarget call in the same frame can
        // pull the rotation elsewhere.
        if(isFacingUnderBed)
        {
            LookAtPlayerUnderBed();
        }

        // Arrival handling pauses while seq8JumpscareHaunting is set; moving stays true, so the
        // pending leg completes once it clears.
        if (moving && !GameManager.instance.watchTowerManager.seq8JumpscareHaunting)
        {
            if (Vector3.Distance(navTarget, transform.position) <= 0.4f)
            {
                moving = false;
                // faceTarget is set on every arrival; the null-lookAt branch below clears it
                // again, which keeps the facing step after this block from reading position on a
                // null Transform.
                faceTarget = true;

                if (lookAt == lookInDoor)
                {
                    animator.SetInteger("State", 0);

                    // A closed door starts the knocking routine, which ends by opening the door
                    // and going inside; an open door goes straight inside.
                    if(GameManager.instance.watchTowerManager.isDoorOpen == false)
                    {
                        StartCoroutine(KnockOnDoor());
                    }

                    else if(GameManager.instance.watchTowerManager.isDoorOpen == true)
                    {
                         StartCoroutine(ComeInside());
                    }
                }
    
                else if(lookAt == lookInI1)
                {
                    animator.SetInteger("State", 2);
                    animator.applyRootMotion = true;
                    woodCreakAS.clip = woodCreakClips[0];
                    woodCreakAS.Play();

                    StartCoroutine(GoToI2());
                }

                else if (lookAt == lookInI2)
                {
                    animator.SetInteger("State", 7);
                    animator.applyRootMotion = true;
                    woodCreakAS.clip = woodCreakClips[1];
                    woodCreakAS.Play();
                    StartCoroutine(GoToI3());
                }

                else if (lookAt == lookInI3)
                {
                    animator.SetInteger("State", 8);
                    animator.applyRootMotion = true;
                    woodCreakAS.clip = woodCreakClips[2];
                    woodCreakAS.Play();
                    GameManager.instance.watchTowerManager.lowDeepAS.Play();
                    StartCoroutine(GoToX());
                    GameManager.instance.watchTowerManager.lowDeepAS.Play();
                }

                else if (lookAt == lookInX)
                {
                    // Reaching X clears isGoingToX and sets isAtX; two seconds later ReachedX
                    // fades the ambience and the heartbeat.
                    animator.SetInteger("State", 0);
                    isGoingToX = false;
                    isAtX = true;
                    GameManager.instance.watchTowerManager.reliefAS.Play();
                    StartCoroutine(ReachedX());
                }

                else if (lookAt == lookInJ1)
                {
                    // J1 ends the running leg: the grass run clip stops, and the upstairs chase
                    // source is passed to FadeAudioSource.FadeToZeroAndReset with 1f.
                    StartCoroutine(GoToJ2());
                    animator.SetInteger("State", 2);
                    animator.applyRootMotion = true;
                    runningOnGrassAS.Stop();

                    GameManager.instance.watchTowerManager.lowDeepAS.Play();
                    StartCoroutine(FadeAudioSource.FadeToZeroAndReset(GameManager.instance.watchTowerManager.chaseUpstairsAS, 1f));
                }

                else if (lookAt == lookInJ2)
                {
                    StartCoroutine(GoToJ3());
                    animator.SetInteger("State", 7);
                    animator.applyRootMotion = true;
                }

                else if (lookAt == lookInJ3)
                {
                    StartCoroutine(GoToShed());
                    animator.SetInteger("State", 2);
                    animator.applyRootMotion = true;
                    GameManager.instance.watchTowerManager.lowDeepAS.Play();
                }

                else if (lookAt == lookInY)
                {
                    // Y is the end of the chain: it only switches to State 12 and starts no
                    // further coroutine.
                    animator.SetInteger("State", 12);
                    animator.applyRootMotion = true;
                }


                else if (lookAt == null)
                {
                    faceTarget = false;
                    animator.SetInteger("State", 0);
                }
                // Whichever leg ended, all three walking clips stop; the next leg's coroutine
                // starts its own clip.
                footstepsInside.Stop();
                footstepsStairs.Stop();
                grassFootsteps.Stop();

            }
        }

        if(faceTarget)
        {
            FaceTarget(lookAt.position);
        }

        if(jumpscareMovement)
        {
            // Same lunge as the crowd members: a point 0.7 units ahead of the player, approached
            // at 6.5 units per second, with the height held at the yPos stored by JumpscareMove.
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

    public void LookAtPlayerUnderBed()
    {
        FaceTarget(GameManager.instance.watchTowerManager.playerUnderBed.transform.position);
    }

    public void StopWalking()
    {
        moving = false;
        animator.SetInteger("State", 0);
    }

    /// <summary>
    /// Running with followingPlayer false gives State 5 at 3.5 units per second, or chaseSpeed when
    /// isChase is set.
    /// </summary>
    public void RunUpstairs()
    {
        isRunning = true;
        SetDestination(outsideDoorWaypoint);
        lookAt = lookInDoor;
    }

    public void FollowPlayer()
    {
        // Sets a path to the player on the first call and then every 11 calls, running in State 10
        // at speed 7.
        frameCount++;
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
        // Sets a path every 31 calls, and because followingPlayer is false it runs in State 5 at
        // the normal or chase speed instead of 7.
        frameCount++;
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
    /// The one place that starts a leg: it enables the agent, stores navTarget, sets moving, clears
    /// faceTarget, then picks state and speed. Example: with isRunning true, followingPlayer false,
    /// and test mode, speedUpCultit and isChase all set, speed becomes 8 and then chaseSpeed 2, so
    /// isChase wins. Walking is the only case that turns root motion off.
    /// </summary>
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
                    if (testing.inTestMode && speedUpCultit)
                    {
                        navMeshAgent.speed = 8f;
                    }

                    else
                    {
                        navMeshAgent.speed = 3.5f;
                    }
                    if (isChase)
                    {
                        navMeshAgent.speed = chaseSpeed;
                    }
                }

                else if(followingPlayer)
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
        yPos = gameObject.transform.position.y;
        jumpscareMovement = true;
    }

    /// <summary>
    /// Maps 0 to 10 onto A to K in declaration order; any other value leaves area unchanged.
    /// </summary>
    public void EnterArea(int i)
    {
        switch(i)
        {
            case 0:
            area = Area.A;
            break;

            case 1:
            area = Area.B;
            break;

            case 2:
            area = Area.C;
            break;

            case 3:
            area = Area.D;
            break;

            case 4:
            area = Area.E;
            break;

            case 5:
            area = Area.F;
            break;

            case 6:
            area = Area.G;
            break;

            case 7:
            area = Area.H;
            break;

            case 8:
            area = Area.I;
            break;

            case 9:
            area = Area.J;
            break;
            
            case 10:
            area = Area.K;
            break;

            default:
            break;
        }
    }

    public void UpdateHeadRig(Rig head, float weight, float duration)
    {
        StartCoroutine(_UpdateHeadRig(head, weight, duration));
    }

    /// <summary>
    /// Example: with duration 0.1 at 60 fps, about six frames pass and t rises by about 0.17 each
    /// frame. Lerp clamps t above 1, and the final line sets the exact value.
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

    public IEnumerator KnockOnDoor()
    {
        animator.SetInteger("State", 9);

        yield return new WaitForSeconds(.5f);

        animator.SetInteger("State", 0);
        GameManager.instance.watchTowerManager.DoorSlam();

        // Random.Range with int arguments excludes the upper bound, so each pause is 1, 2, 3 or 4
        // whole seconds. With test mode and speedUpCultit there are two knocks in total; otherwise
        // the branch below knocks five more times.
        if (testing.inTestMode && speedUpCultit)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(1, 5));
            animator.SetInteger("State", 9);
            yield return new WaitForSeconds(.5f);
            animator.SetInteger("State", 0);
            GameManager.instance.watchTowerManager.DoorSlam();
        }

        else
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(1, 5));
            animator.SetInteger("State", 9);
            yield return new WaitForSeconds(.5f);
            animator.SetInteger("State", 0);
            GameManager.instance.watchTowerManager.DoorSlam();

            yield return new WaitForSeconds(UnityEngine.Random.Range(1, 5));
            animator.SetInteger("State", 9);
            yield return new WaitForSeconds(.5f);
            animator.SetInteger("State", 0);
            GameManager.instance.watchTowerManager.DoorSlam();

            yield return new WaitForSeconds(UnityEngine.Random.Range(1, 5));
            animator.SetInteger("State", 9);
            yield return new WaitForSeconds(.5f);
            animator.SetInteger("State", 0);
            GameManager.instance.watchTowerManager.DoorSlam();

            yield return new WaitForSeconds(UnityEngine.Random.Range(1, 5));
            animator.SetInteger("State", 9);
            yield return new WaitForSeconds(.5f);
            animator.SetInteger("State", 0);
            GameManager.instance.watchTowerManager.DoorSlam();

            yield return new WaitForSeconds(UnityEngine.Random.Range(1, 5));
            animator.SetInteger("State", 9);
            yield return new WaitForSeconds(.5f);
            animator.SetInteger("State", 0);
        }

        // Whichever branch ran, the door opens and ComeInside takes over, so both routes reach I1
        // the same way.
        GameManager.instance.watchTowerManager.DoorSlamOpen();
        StartCoroutine(ComeInside());
    }

    public IEnumerator ComeInside()
    {
        // Sets the exposed Ambience mixer parameter to -80 until another call, such as the
        // FadeMixerGroup one in ReachedX, changes it.
        GameManager.instance.audioMixer.SetFloat("Ambience", -80f);
        GameManager.instance.watchTowerManager.pissedOffAS.Stop();

        yield return new WaitForSeconds(1f);
        whistlingAS.Play();
        GameManager.instance.ambienceSeq8AudioSource2.Play();
        GameManager.instance.watchTowerManager.tensionAS.Play();
        GameManager.instance.watchTowerManager.tensionBeforeTheFallAS.Play();

        // Volume is zeroed before Play so the heartbeat starts silent; only the FadeAudioSource
        // coroutine started next changes its level.
        GameManager.instance.watchTowerManager.horrorHeartBeatAS.volume = 0f;
        GameManager.instance.watchTowerManager.horrorHeartBeatAS.Play();

        StartCoroutine(FadeAudioSource.StartFade(GameManager.instance.watchTowerManager.horrorHeartBeatAS, 5f, 0.5f));

        // Indoors the cultist walks, in State 1 at speed 1 with root motion off.
        isRunning = false;
        SetDestination(i1Waypoint);
        footstepsInside.Play();
        lookAt = lookInI1;
        faceTarget = false;
    }

    public IEnumerator GoToI2()
    {
        // During this pause Update has already switched to the stop animation with root motion on.
        yield return new WaitForSeconds(4.79f);

        isRunning = false;
        SetDestination(i2Waypoint);
        footstepsInside.Play();
        lookAt = lookInI2;
        faceTarget = false;
        
    }

    public IEnumerator GoToI3()
    {
        yield return new WaitForSeconds(4.79f);

        isRunning = false;
        SetDestination(i3Waypoint);
        footstepsInside.Play();
        lookAt = lookInI3;
        faceTarget = false;
        
    }

    public IEnumerator GoToX()
    {
        yield return new WaitForSeconds(4.79f);

        isRunning = false;
        footstepsInside.Play();
        SetDestination(xWaypoint);
        lookAt = lookInX;
        isGoingToX = true;
        
    }

    /// <summary>
    /// The same J1 leg as GoToJ1, without the whistle.
    /// </summary>
    public void GoToJ1Early()
    {
        isRunning = true;
        SetDestination(j1Waypoint);
        lookAt = lookInJ1;
        faceTarget = false;
        
    }

    public void GoToJ1()
    {
        whistlingAS.Play();
        isRunning = true;
        SetDestination(j1Waypoint);
        lookAt = lookInJ1;
        faceTarget = false;
        
    }

    public IEnumerator GoToJ2()
    {
        yield return new WaitForSeconds(4.79f);

        isRunning = false;
        SetDestination(j2Waypoint);
        grassFootsteps.Play();
        lookAt = lookInJ2;
        faceTarget = false;
        // Enables seq8TriggerStopFromGoingUp once the cultist heads from J1 to J2.
        GameManager.instance.watchTowerManager.seq8TriggerStopFromGoingUp.SetActive(true);
        
    }

    public IEnumerator GoToJ3()
    {
        yield return new WaitForSeconds(4.79f);

        isRunning = false;
        SetDestination(j3Waypoint);
        grassFootsteps.Play();
        lookAt = lookInJ3;
        faceTarget = false;
        
    }

    public IEnumerator GoToShed()
    {
        yield return new WaitForSeconds(4.79f);

        isRunning = false;
        SetDestination(yWaypoint);
        lookAt = lookInY;
        grassFootsteps.Play();
        
    }

    public void HideFlashLight()
    {
        flashLight.SetActive(false);
        UpdateHeadRig(arm, 0f, .1f); //Gets rig off arm, hides it bending
    }

    public void StartStairsFootsteps()
    {
        // The clip starts only during the door leg; once stairsUpFootstepsStarted is set, later
        // calls do nothing.
        if (lookAt == lookInDoor)
        {
            if (stairsUpFootstepsStarted == false)
            {
                stairsUpFootstepsStarted = true;
                footstepsStairs.Play();
            }
        }
    }

    /// <summary>
    /// Sets facing toward lookInX without starting a leg, so moving stays false and no arrival step
    /// runs.
    /// </summary>
    public void StartAtX()
    {
        lookAt = lookInX;
        faceTarget = true;
    }

    /// <summary>
    /// Does the same as StartAtX; portaPottyStartPos is not read here.
    /// </summary>
    public void StartAtPortaPotty()
    {
        lookAt = lookInX;
        faceTarget = true;
    }

    /// <summary>
    /// Runs two seconds after reaching X and passes the Ambience parameter and the heartbeat source
    /// to the shared fade helpers.
    /// </summary>
    IEnumerator ReachedX()
    {
        yield return new WaitForSeconds(2f);
        StartCoroutine(FadeMixerGroup.StartFade(GameManager.instance.audioMixer, "Ambience", 1f, 0));
        StartCoroutine(FadeAudioSource.FadeToZeroAndReset(GameManager.instance.watchTowerManager.horrorHeartBeatAS, 1f));
    }

   
}
