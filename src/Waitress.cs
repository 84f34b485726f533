/*
 * Drives a diner waitress character as a per-frame state machine: Update reads the State field,
 * steers a NavMeshAgent toward waypoints, the player or the active booth, and switches state when
 * she arrives within a distance threshold. Public Start methods and delayed coroutines move her
 * into states from outside, while Yarn commands end each dialogue and pick the next state from the
 * string they pass. Conversations are gated by the shared GameManager.instance.isConversing flag,
 * and the player's cursor, controller and booth cameras are toggled in matched pairs when talks
 * start and end. Several entry points call StopAllCoroutines, which cancels every coroutine on
 * this component, including idle loops, serving, check and head-rig fades.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;
using Yarn.Unity;
using UnityEngine.Animations.Rigging;


/// <summary>
/// The component must sit on an object that also has a NavMeshAgent and an Animator, since Start
/// fetches both from the same GameObject and every state uses them.
/// </summary>
public class Waitress : MonoBehaviour
{
    /// <summary>
    /// Fetched in Start, so any call that moves her before Start has run would fail on a null
    /// agent.
    /// </summary>
    private NavMeshAgent navMeshAgent;
    public Transform[] beforeIntroWaypoints;
    public Transform[] waypoints;
    public Transform kitchenWaypoint;
    public Transform checkWaypoint;
    public Animator animator;
    /// <summary>
    /// Arrival latch: set when a walk starts and cleared on the first frame she is within 0.1
    /// units, so arrival work such as Reached or SetFoodTray runs once per trip rather than every
    /// frame.
    /// </summary>
    private bool go;
    /// <summary>
    /// Read by the Reached coroutine after each wait; any method that sends her somewhere sets it
    /// true, which makes the idle loop stop instead of starting a new random walk.
    /// </summary>
    public bool moving;
    /// <summary>
    /// Point one unit ahead of the last target along its forward axis, so facing it on arrival
    /// turns her to match the waypoint's orientation.
    /// </summary>
    private Vector3 lookPos;
    /// <summary>
    /// Last destination handed to the agent, kept so Update can measure arrival distance without
    /// querying the agent.
    /// </summary>
    private Vector3 navTarget;
    public Transform lookHere;
    public Transform lookHereSeat;
    private float distance;
    public bool conversing;
    /// <summary>
    /// Player camera field of view captured once in Start; every conversation zoom aims at this
    /// value minus 20, so changing the camera's view angle after Start does not shift the zoom
    /// target.
    /// </summary>
    private float fovAtStart;
    public Rig arm;
    public Rig head1;
    public Rig head2;
    public Transform headSittingTarget;
    public GameObject oldTray;
    public GameObject orderTray;
    public GameObject burger;
    public GameObject sandwich;
    public GameObject meatball;
    public GameObject soda;
    public GameObject coffee;
    public GameObject slush;
    public LayerMask layerMask;

    public AudioSource footsteps;

    /// <summary>
    /// Only RandomWalking, GoToKitchen and GetCheck stop by themselves on arrival; ApproachPlayer,
    /// ComeFromKitchen and FinishEating re-send the destination every frame so a moving target is
    /// followed.
    /// </summary>
    public enum State
    {
        RandomWalking,
        ApproachPlayer,
        TalkToPlayerAtStart,
        TalkToPlayer,
        GoToKitchen,
        Waiting,
        ComeFromKitchen,
        FinishEating,
        GetCheck
    }

    /// <summary>
    /// Field is shadowed by the parameter of ExitConversation, so inside that method the name
    /// refers to the Yarn string, not this value.
    /// </summary>
    public State state = State.RandomWalking;
    /// <summary>
    /// Seconds each idle animation plays in Reached before she decides what to do next.
    /// </summary>
    private int animTime = 4;
    public int maxAnimations = 2;
    /// <summary>
    /// Fraction multiplier for the camera zoom and turn: at 60 fps each frame covers about 3/60 = 5
    /// percent of the remaining gap, so the motion eases out rather than ending at a fixed time.
    /// </summary>
    private float lerpSpeed = 3f;
    public AudioSource hmmAudioSource;
    /// <summary>
    /// Makes the hum sound play only on the first approach for the life of this component.
    /// </summary>
    private bool hasPlayedSfx = false;

    /// <summary>
    /// Set by GetCheckWait so that ComeFromKitchen, on arrival, starts the bill conversation
    /// instead of serving food.
    /// </summary>
    public bool gettingCheck;
    public bool puttingFoodDown;

    /// <summary>
    /// Cleared in Start and set after the intro conversation; until then RandomWalking does not
    /// listen for clicks on her.
    /// </summary>
    public bool firstConvoDone;

    void Start()
    {
        navMeshAgent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
        state = State.RandomWalking;
        // Starts the first walk immediately, so the waypoint arrays and the diner manager must be
        // ready when this Start runs.
        MoveAtRandom();
        fovAtStart = GameManager.instance.fpCamera.fieldOfView;
        head1.weight = 0;
        head2.weight = 0;
        firstConvoDone = false;
    }

    void Update()
    {
        switch (state)
        {

            case State.RandomWalking:

                // Arrival threshold is tight (0.1 units), so the agent's stopping distance has to
                // be smaller than this or she never counts as arrived.
                if (Vector3.Distance(navTarget, this.transform.position) <= 0.1)
                {
                    // Called every frame while standing at the waypoint because FaceTarget only
                    // turns part of the way each call.
                    FaceTarget(lookPos);

                    if (go)
                    {
                        moving = false;
                        // Clearing moving before the coroutine starts lets Reached carry on its
                        // idle loop; the latch below stops a second copy next frame.
                        StartCoroutine(Reached());
                        go = false;
                    }
                }
                // Click detection for casual chat only runs while she wanders, so clicks during
                // other states are ignored.
                if(firstConvoDone){
                    GeneralDialogue();
                } 
                break;

            case State.ApproachPlayer:
                Transform ap1;
                // While seated she walks to the booth's service point; otherwise she walks up to
                // the standing player, re-reading the target each frame because the player may
                // move.
                if (GameManager.instance.dinerManager.dinerState == DinerManager.DinerState.PlayerSeated)
                {
                    ap1 = GameManager.instance.dinerManager.activeBooth.waitressHere.transform;
                }
                else
                {
                    ap1 = GameManager.instance.playerFP.transform;
                }
                SetDestination(ap1);
                if (!footsteps.isPlaying) footsteps.Play();

                distance = Vector3.Distance(navTarget, this.transform.position);

                // Looser 1.5-unit threshold than waypoints since the target is a person or booth;
                // StartTalkToPlayer changes state, so this fires once.
                if (distance <= 1.5f)
                {
                    FaceTarget(lookPos);
                    StartTalkToPlayer();
                }
                break;

            case State.TalkToPlayerAtStart:
                // Nothing is driven until a conversation has actually begun, because
                // StartConversation and TakeOrder do nothing when another talk is already running.
                if (conversing)
                {
                    //if player is seated, show them
                    if (GameManager.instance.dinerManager.dinerState == DinerManager.DinerState.PlayerSeated)
                    {
                        // Booth camera zooms toward fovAtStart - 20, e.g. 60 to 40, and turns
                        // toward her seat-side look point, while she turns to face that camera.
                        GameManager.instance.dinerManager.activeBooth.camera.fieldOfView = Mathf.Lerp(GameManager.instance.dinerManager.activeBooth.camera.fieldOfView, fovAtStart - 20f, Time.deltaTime * lerpSpeed);
                        Vector3 targetRotation1bs = lookHereSeat.position - GameManager.instance.dinerManager.activeBooth.movingCam.transform.position;
                        GameManager.instance.dinerManager.activeBooth.movingCam.transform.rotation = Quaternion.Lerp(GameManager.instance.dinerManager.activeBooth.movingCam.transform.rotation, Quaternion.LookRotation(targetRotation1bs), Time.deltaTime * lerpSpeed);
                        FaceTarget(GameManager.instance.dinerManager.activeBooth.camera.transform.position);
                    }
                    else //if player is not seated
                    {
                        // Same zoom and turn applied to the first-person camera, aimed at the
                        // standing look point; the controller is disabled during the talk so it
                        // does not fight this rotation.
                        GameManager.instance.fpCamera.fieldOfView = Mathf.Lerp(GameManager.instance.fpCamera.fieldOfView, fovAtStart - 20f, Time.deltaTime * lerpSpeed);
                        Vector3 targetRotation1bs = lookHere.position - GameManager.instance.fpCamera.transform.position;
                        GameManager.instance.fpCamera.transform.rotation = Quaternion.Lerp(GameManager.instance.fpCamera.transform.rotation, Quaternion.LookRotation(targetRotation1bs), Time.deltaTime * lerpSpeed);
                        FaceTarget(GameManager.instance.playerFP.transform.position);
                    }

                }
                break;

            case State.TalkToPlayer:
                // Assumes an active booth exists, since this state is only entered from booth
                // conversations.
                GameManager.instance.dinerManager.activeBooth.camera.fieldOfView = Mathf.Lerp(GameManager.instance.dinerManager.activeBooth.camera.fieldOfView, fovAtStart - 20f, Time.deltaTime * lerpSpeed);

                Vector3 targetRotation1bs2 = lookHereSeat.position - GameManager.instance.dinerManager.activeBooth.movingCam.transform.position;
                GameManager.instance.dinerManager.activeBooth.movingCam.transform.rotation = Quaternion.Lerp(GameManager.instance.dinerManager.activeBooth.movingCam.transform.rotation, Quaternion.LookRotation(targetRotation1bs2), Time.deltaTime * lerpSpeed);
                FaceTarget(GameManager.instance.dinerManager.activeBooth.camera.transform.position);
                break;

            case State.GoToKitchen:

                if (Vector3.Distance(navTarget, this.transform.position) <= 0.1)
                {
                    FaceTarget(lookPos);

                    if (go)
                    {
                        moving = false;
                        // Tray contents are built when she reaches the kitchen, before she turns
                        // back, so the carried food matches the order stored on the diner manager.
                        SetFoodTray();
                        go = false;
                        // She serves at once only if the player is seated and has already been to
                        // the toilet; otherwise she parks in Waiting until another call moves her
                        // on.
                        if (GameManager.instance.dinerManager.dinerState == DinerManager.DinerState.PlayerSeated
                        && GameManager.instance.dinerManager.playerPeed == true)
                        {
                            state = State.ComeFromKitchen;
                        }
                        else
                        {
                            state = State.Waiting;
                        }
                    }
                    // Runs every frame she stands at the kitchen point, keeping footsteps silent
                    // even if something restarted them.
                    footsteps.Stop();
                }
                break;

            case State.ComeFromKitchen:
                SetDestination(GameManager.instance.dinerManager.activeBooth.waitressHere.transform);
                if (!footsteps.isPlaying) footsteps.Play();

                distance = Vector3.Distance(navTarget, this.transform.position);

                if (distance <= 1.5f)
                {
                    // The same walk to the booth serves two purposes; gettingCheck, set by
                    // GetCheckWait, selects the bill branch and is cleared so the next trip serves
                    // food.
                    if (gettingCheck)
                    {
                        FaceTarget(GameManager.instance.dinerManager.activeBooth.movingCam.transform.position);
                        state = State.TalkToPlayer;
                        StartBillConversation();
                        gettingCheck = false;
                    }
                    else
                    {
                        // puttingFoodDown keeps the serving coroutine from starting twice within
                        // this arrival.
                        if (!puttingFoodDown)
                        {
                            puttingFoodDown = true;
                            StartCoroutine(PutDownFood());
                            // She waits while she serves, so no walk set each frame undoes her
                            // serving pose; PutDownFood moves her on.
                            state = State.Waiting;
                        }
                        FaceTarget(GameManager.instance.dinerManager.activeBooth.waitressHere.transform.position);
                    }
                    footsteps.Stop();
                }
                break;

            case State.FinishEating:
                SetDestination(GameManager.instance.dinerManager.activeBooth.waitressHere.transform);
                if (!footsteps.isPlaying) footsteps.Play();

                distance = Vector3.Distance(navTarget, this.transform.position);

                if (distance <= 1.5f)
                {
                    FaceTarget(GameManager.instance.dinerManager.activeBooth.movingCam.transform.position);
                    StartFinishEatingConversation();
                }
                break;

            case State.GetCheck:
                SetDestination(checkWaypoint);
                if (!footsteps.isPlaying) footsteps.Play();

                // Looser 0.5 threshold here, and the switch to Waiting happens before the
                // coroutine starts, so GetCheckWait is started only once.
                if (Vector3.Distance(navTarget, this.transform.position) <= 0.5f)
                {
                    state = State.Waiting;
                    // Plays animator state 1 at the counter for the three-second wait before she
                    // returns with the bill.
                    animator.SetInteger("State", 1);
                    footsteps.Stop();
                    FaceTarget(checkWaypoint.position);
                    StartCoroutine(GetCheckWait());
                }
                break;

            case State.Waiting:
                break;

        }
    }

    //START WAITRESS EVENT METHODS
    public void StartApproachState()
    {
        // go and moving are set so any running Reached loop stops choosing a new walk after its
        // wait.
        state = State.ApproachPlayer;
        go = true;
        moving = true;

        Transform whereTo;
        // Same target choice Update repeats each frame in ApproachPlayer; this first call starts
        // the agent moving immediately.
        if (GameManager.instance.dinerManager.dinerState == DinerManager.DinerState.PlayerSeated)
        {
            whereTo = GameManager.instance.dinerManager.activeBooth.waitressHere.transform;

        }
        else
        {
            whereTo = GameManager.instance.playerFP.transform;
        }
        SetDestination(whereTo);
        footsteps.Play();

        //Hmm sound effect
        if (!hasPlayedSfx)
        {
            hmmAudioSource.Play();
            hasPlayedSfx = true;
        }
    }

    public void StartTalkToPlayer()
    {
        // Cancels idle loops and any pending delayed approach, and also any head-rig fade still
        // running, leaving that rig's weight where it stopped.
        StopAllCoroutines();
        state = State.TalkToPlayerAtStart;

        // Seated players get the order conversation; a standing player gets the intro, after which
        // click-to-chat is enabled.
        if (GameManager.instance.dinerManager.dinerState == DinerManager.DinerState.PlayerSeated)
        {
            TakeOrder();
        }
        else
        {
            StartConversation();
            firstConvoDone = true;
        }

        // Clears whatever control hint is on screen once she starts talking.
        GameManager.instance.uIManager.controlsText.text = "";
    }

    void FaceTarget(Vector3 destination)
    {

        // Height difference is dropped so she only turns about the vertical axis and never tilts
        // toward a higher or lower point.
        Vector3 lookPos = destination - transform.position;
        lookPos.y = 0;
        var rotation = Quaternion.LookRotation(lookPos);
        // Slerp moves 3 times deltaTime of the way per call, e.g. 5 percent at 60 fps, so callers
        // must keep calling it each frame to finish the turn.
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 3f * Time.deltaTime);
    }

    IEnumerator Reached()
    {
        // Unity's integer Random.Range excludes the upper bound, hence the +1: with maxAnimations
        // 2 this picks 1 or 2.
        int n = Random.Range(1, maxAnimations + 1);
        animator.SetInteger("State", n);
        footsteps.Stop();
        yield return new WaitForSeconds(animTime);

        // moving is rechecked after the wait because a conversation or approach may have sent her
        // elsewhere during it.
        if (!moving)
        {
            // Coin flip between walking to a new waypoint and playing another idle.
            if (Random.Range(0, 2) == 0)
            {
                if (!moving)
                {
                    MoveAtRandom();
                }
                else
                {
                    yield break;
                }

            }
            else
            {
                // Upper bound is exclusive here, so with maxAnimations 2 this always yields 1;
                // when it equals n the loop simply restarts with a fresh pick.
                int r = Random.Range(1, maxAnimations);

                if (r == n)
                {
                    // Each idle cycle starts a new Reached coroutine rather than looping, so
                    // StopAllCoroutines is what ends the chain.
                    StartCoroutine(Reached());
                }
                else
                {
                    animator.SetInteger("State", r);
                    yield return new WaitForSeconds(animTime);

                    if (!moving)
                    {
                        StartCoroutine(Reached());
                    }
                    else
                    {
                        yield break;
                    }
                }
            }
        }
        else
        {
            yield break;
        }
    }

    public void MoveAtRandom()
    {
        go = true;
        Transform navRand;
        int index;

        // Before the intro talk she roams the pre-intro set; StartConversation sets
        // waitressIntroDone, which switches her to the main set.
        if (!GameManager.instance.dinerManager.waitressIntroDone)
        {
            // Index starts at 1, so slot 0 is never chosen; after a pick the chosen waypoint is
            // swapped into slot 0. Example: [A,B,C] with index 2 picks C and becomes [C,B,A], so
            // the next pick is B or A and she never repeats a waypoint twice in a row.
            index = Random.Range(1, beforeIntroWaypoints.Length);
            moving = true;
            navRand = beforeIntroWaypoints[index];
            SetDestination(navRand);
            footsteps.Play();

            //READJUST AND SHUFFLE ARRAY
            beforeIntroWaypoints[index] = beforeIntroWaypoints[0];
            beforeIntroWaypoints[0] = navRand;
        }
        else
        {
            index = Random.Range(1, waypoints.Length);
            moving = true;
            navRand = waypoints[index];
            SetDestination(navRand);
            footsteps.Play();

            //READJUST AND SHUFFLE ARRAY
            waypoints[index] = waypoints[0];
            waypoints[0] = navRand;
        }
    }

    void SetDestination(Transform target)
    {
        if (!footsteps.isPlaying) footsteps.Play();
        // target.forward is a unit vector, so lookPos lies one unit in front of the target.
        lookPos = target.position + target.forward;
        // Resets the animator's State parameter to 0 on every call, which also happens each frame
        // in states that re-send their destination.
        animator.SetInteger("State", 0);
        navTarget = target.position;
        // Only sets the path; it does not clear isStopped, so callers coming out of a conversation
        // must do that themselves.
        navMeshAgent.SetDestination(navTarget);
    }

    public void StartConversation()
    {
        // Global flag shared with the other conversation starters; if a talk is already running,
        // nothing changes except that footsteps stop.
        if (!GameManager.instance.isConversing)
        {
            GameManager.instance.phone.ClosePhone();
            animator.SetInteger("State", 1);
            // Disables player movement and look control so the camera lerp in Update can take
            // over.
            GameManager.instance.firstPersonController.enabled = false;
            GameManager.instance.ShowCursor();

            moving = false;
            conversing = true;
            navMeshAgent.isStopped = true;
            GameManager.instance.isConversing = true;
            GameManager.instance.uIManager.StartDialogue("DinerStart");
            // Seats become available only after the intro dialogue has begun.
            GameManager.instance.dinerManager.TurnOnSeats();
            // Fades the first head rig in over 0.25 seconds; ExitConversation fades it back out.
            UpdateHeadRig(head1, 1, 0.25f);//trackingA
            GameManager.instance.dinerManager.waitressIntroDone = true;
        }
        footsteps.Stop();
    }

    public void StartFinishEatingConversation()
    {
        if (!GameManager.instance.isConversing)
        {
            GameManager.instance.phone.ClosePhone();
            animator.SetInteger("State", 1);
            // Booth variants switch off the booth's own camera scripts instead of the first-person
            // controller, so the TalkToPlayer lerp in Update drives that camera.
            GameManager.instance.dinerManager.activeBooth.movingCam.enabled = false;
            GameManager.instance.dinerManager.activeBooth.fovZoom.enabled = false;
            GameManager.instance.ShowCursor();

            moving = false;
            conversing = true;
            navMeshAgent.isStopped = true;
            GameManager.instance.isConversing = true;
            GameManager.instance.uIManager.StartDialogue("AfterEating");
            UpdateHeadRig(head2, 1, 1f);//trackingB
            // Set inside the guard, so if a talk is already running she stays in FinishEating and
            // retries next frame while still in range.
            state = State.TalkToPlayer;

        }
        footsteps.Stop();
    }

    public void StartBillConversation()
    {
        if (!GameManager.instance.isConversing)
        {
            GameManager.instance.phone.ClosePhone();
            animator.SetInteger("State", 1);
            GameManager.instance.dinerManager.activeBooth.movingCam.enabled = false;
            GameManager.instance.dinerManager.activeBooth.fovZoom.enabled = false;
            GameManager.instance.ShowCursor();

            moving = false;
            conversing = true;
            navMeshAgent.isStopped = true;
            GameManager.instance.isConversing = true;
            GameManager.instance.uIManager.StartDialogue("Check");
            UpdateHeadRig(head2, 1, 1f);//trackingB
            // Also inside the guard; when another talk is running she remains in TalkToPlayer,
            // already set by the ComeFromKitchen branch.
            state = State.TalkToPlayer;

        }
        footsteps.Stop();
    }

    public void TakeOrder()
    {
        if (!GameManager.instance.isConversing)
        {
            GameManager.instance.phone.ClosePhone();
            animator.SetInteger("State", 1);
            GameManager.instance.dinerManager.activeBooth.movingCam.enabled = false;
            GameManager.instance.dinerManager.activeBooth.fovZoom.enabled = false;
            GameManager.instance.ShowCursor();

            moving = false;
            conversing = true;
            navMeshAgent.isStopped = true;
            GameManager.instance.isConversing = true;
            GameManager.instance.uIManager.StartDialogue("DinerOrder");
            UpdateHeadRig(head2, 1, 1f);//trackingB
            // Marks the order as taken at the start, so PlayerSat will not send her again while
            // this talk is open.
            GameManager.instance.dinerManager.waitressOrderTaken = true;
        }
        footsteps.Stop();
    }

    public IEnumerator GetCheckWait()
    {
        // Fixed three-second pause at the check point before walking back to the booth.
        yield return new WaitForSeconds(3f);
        SetDestination(GameManager.instance.dinerManager.activeBooth.waitressHere.transform);
        footsteps.Play();
        // Reuses the ComeFromKitchen walk; gettingCheck makes its arrival start the bill dialogue
        // instead of serving.
        state = State.ComeFromKitchen;
        gettingCheck = true;
    }

    /// <summary>
    /// Yarn Spinner exposes this as a dialogue command; the optional argument from the script
    /// chooses which branch runs, compared case-sensitively.
    /// </summary>
    [YarnCommand("ExitConversation")]
    public void ExitConversation(string state = null)
    {

        // No argument: ends the intro or general chat and sends her back to wandering.
        if (state == null)
        {

            conversing = false;
            GameManager.instance.firstPersonController.enabled = true;
            if (GameManager.instance.dinerManager.activeBooth != null)
                GameManager.instance.dinerManager.activeBooth.movingCam.enabled = true;
            GameManager.instance.HideCursor();
            GameManager.instance.isConversing = false;
            GameManager.instance.uIManager.EndDialogue();
            StartRandomWalk();
            GameManager.instance.dinerManager.TurnNPCDialogueOn();
        }
        else if (state == "take_order")
        {
            conversing = false;
            GameManager.instance.firstPersonController.enabled = true;
            if (GameManager.instance.dinerManager.activeBooth != null)
            {
                GameManager.instance.dinerManager.activeBooth.movingCam.enabled = true;
                GameManager.instance.dinerManager.activeBooth.fovZoom.enabled = true;
            }
            GameManager.instance.HideCursor();
            GameManager.instance.isConversing = false;
            GameManager.instance.uIManager.EndDialogue();
            // StartRandomWalk calls StopAllCoroutines, so ComebackTakeOrder must be started after
            // it, as here, or it would be cancelled.
            StartRandomWalk();
            // Clearing the flag lets PlayerSat or ComebackTakeOrder bring her back to ask again.
            GameManager.instance.dinerManager.waitressOrderTaken = false;
            StartCoroutine(ComebackTakeOrder());
        }
        else if (state == "kitchen")
        {
            conversing = false;
            GameManager.instance.firstPersonController.enabled = true;
            if (GameManager.instance.dinerManager.activeBooth != null)
            {
                GameManager.instance.dinerManager.activeBooth.movingCam.enabled = true;
                GameManager.instance.dinerManager.activeBooth.fovZoom.enabled = true;
            }

            GameManager.instance.HideCursor();
            GameManager.instance.isConversing = false;
            GameManager.instance.uIManager.EndDialogue();
            StartGoToKitchen();
            GameManager.instance.dinerManager.waitressOrderTaken = true;

            // The pee reminder is shown only when the player has not gone yet, and the seat lock
            // only when they have.
            if (!GameManager.instance.dinerManager.playerPeed)
            {
                GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs","HabitPee"), 5, 3f);

                StartCoroutine(GameManager.instance.dinerManager._PeeSub());
            }

            if (GameManager.instance.dinerManager.playerPeed)
            {
                GameManager.instance.dinerManager.playerLockedToSeat = true;
            }

            //TURN BOOTH NEON ON
            if (GameManager.instance.dinerManager.originalBooth == null)
            {
                GameManager.instance.dinerManager.originalBooth = GameManager.instance.dinerManager.activeBooth;
                if (GameManager.instance.dinerManager.originalBooth.LightLod1 != null)
                {
                    GameManager.instance.dinerManager.originalBooth.LightLod1.material = GameManager.instance.dinerManager.originalBooth.turnOnMaterial;
                    GameManager.instance.dinerManager.originalBooth.LightLod2.material = GameManager.instance.dinerManager.originalBooth.turnOnMaterial;
                    GameManager.instance.dinerManager.originalBooth.lightTop.SetActive(true);
                }
            }

            //TURN OFF ALL OTHER BOOTH COLLIDERS
            foreach (DinerBooth booth in GameManager.instance.dinerManager.booths)
            {
                if (booth != GameManager.instance.dinerManager.activeBooth)
                {
                    booth.seatCollider.SetActive(false);
                }
            }

        }
        else if (state == "get_check")
        {
            conversing = false;
            GameManager.instance.firstPersonController.enabled = true;
            if (GameManager.instance.dinerManager.activeBooth != null)
            {
                GameManager.instance.dinerManager.activeBooth.movingCam.enabled = true;
                GameManager.instance.dinerManager.activeBooth.fovZoom.enabled = true;
            }

            GameManager.instance.HideCursor();
            GameManager.instance.isConversing = false;
            GameManager.instance.uIManager.EndDialogue();
            // Sets both flags before StartGetCheck so other code sees the order as handled while
            // she fetches the bill.
            GameManager.instance.dinerManager.playerWaitingForCheck = true;
            GameManager.instance.dinerManager.waitressOrderTaken = true;
            StartGetCheck();
        }

        else if (state == "Check_paid")
        {
            conversing = false;
            GameManager.instance.firstPersonController.enabled = true;
            if (GameManager.instance.dinerManager.activeBooth != null)
            {
                GameManager.instance.dinerManager.activeBooth.movingCam.enabled = true;
                GameManager.instance.dinerManager.activeBooth.fovZoom.enabled = true;
            }

            GameManager.instance.HideCursor();
            GameManager.instance.isConversing = false;
            GameManager.instance.uIManager.EndDialogue();
            StartRandomWalk();
            // Unlocks the seat, marks the diner done and shows a get-up hint that HideControlsIn
            // removes after five seconds.
            GameManager.instance.dinerManager.playerLockedToSeat = false;
            GameManager.instance.dinerManager.dinerDone = true;
            GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "GetUp");
            StartCoroutine(GameManager.instance.uIManager.HideControlsIn(5f, F2FLocalizedText.GetLocalizedText("ep4_controls", "GetUp")));
        }
        // Runs after every branch, including a string that matches none, so both head rigs always
        // fade out even when the conversation flags stay set.
        UpdateHeadRig(head1, 0, 0.25f);//trackingA
        UpdateHeadRig(head2, 0, 1);//trackingB
    }

    /// <summary>
    /// Yarn command that ends the dialogue UI and hands off to the UI manager's pay fade; she keeps
    /// her current state.
    /// </summary>
    [YarnCommand("PayCheck")]
    public void PayCheck()
    {
        GameManager.instance.uIManager.EndDialogue();
        StartCoroutine(GameManager.instance.uIManager.FadePayCheck());
    }

    public void StartRandomWalk()
    {
        // Stops idle, serving and check coroutines first so none of them overrides the new walk.
        StopAllCoroutines();
        state = State.RandomWalking;
        MoveAtRandom();
        // Conversation starters stop the agent; clearing isStopped here lets the walk set by
        // MoveAtRandom actually run.
        navMeshAgent.isStopped = false;

        UpdateHeadRig(head1, 0, 0.25f);//trackingA
        UpdateHeadRig(head2, 0, 1);//trackingB
    }
    /// <summary>
    /// Clears isStopped before setting the path, since she arrives here straight from the order
    /// conversation.
    /// </summary>
    public void StartGoToKitchen()
    {
        state = State.GoToKitchen;
        navMeshAgent.isStopped = false;
        go = true;
        moving = true;
        SetDestination(kitchenWaypoint);
        footsteps.Play();

    }

    public void StartGoFinishEating()
    {
        // No destination is set here; the FinishEating case in Update sends her to the booth on
        // the next frame.
        state = State.FinishEating;
        navMeshAgent.isStopped = false;
        go = true;
        moving = true;
    }

    public void StartGetCheck()
    {
        // Resets the animator's State parameter before walking; SetDestination below sets it to 0
        // as well.
        animator.SetInteger("State", 0);
        state = State.GetCheck;
        navMeshAgent.isStopped = false;
        go = true;
        moving = true;
        SetDestination(checkWaypoint);
        footsteps.Play();
    }

    /// <summary>
    /// Serving takes about 1.5 seconds: one second of animation, then the booth tray appears, her
    /// carried tray hides and the arm rig drops, then half a second before she walks off.
    /// </summary>
    public IEnumerator PutDownFood()
    {
        animator.SetInteger("State", 1);
        yield return new WaitForSeconds(0.5f);

        yield return new WaitForSeconds(0.5f);//animation time
        // Hands the order over to the booth's tray; the booth's SetFoodTray is called here, not
        // this class's method of the same name.
        GameManager.instance.dinerManager.activeBooth.foodTray.SetFoodTray();
        orderTray.SetActive(false);
        arm.weight = 0;
        yield return new WaitForSeconds(0.5f);//transition time
        // Switching to RandomWalking after MoveAtRandom sets go, so the arrival latch in Update
        // works for this walk.
        MoveAtRandom();
        state = State.RandomWalking;
        footsteps.Play();
    }

    /// <summary>
    /// Started from outside when the player enters; after one second she approaches and fades the
    /// first head rig in over a second.
    /// </summary>
    public IEnumerator PlayerEntered()
    {
        yield return new WaitForSeconds(1f);
        StartApproachState();
        UpdateHeadRig(head1, 1, 1);//trackingA
    }

    public IEnumerator PlayerSat()
    {
        yield return new WaitForSeconds(1f);
        // Skips the approach when the order is already taken, so sitting again after ordering does
        // not restart it.
        if (!GameManager.instance.dinerManager.waitressOrderTaken)
            StartApproachState();
    }

    public IEnumerator ComebackTakeOrder()
    {
        // Ten seconds after a declined order she returns, but only if the player is still seated.
        yield return new WaitForSeconds(10f);
        if (GameManager.instance.dinerManager.dinerState == DinerManager.DinerState.PlayerSeated)
            StartApproachState();
    }

    public void UpdateHeadRig(Rig head, float weight, float duration)
    {
        // Each call starts its own coroutine, so calls on the same rig before the last fade ends
        // run side by side.
        StartCoroutine(_UpdateHeadRig(head, weight, duration));
    }

    IEnumerator _UpdateHeadRig(Rig head, float weight, float duration)
    {
        float timer = 0f;
        float initialWeight = head.weight;

        // Linear fade: from 0 to 1 over 0.25 s at 0.05 s per frame gives 0.2, 0.4, 0.6, 0.8, then
        // 1.0.
        while (timer < duration)
        {
            timer += Time.deltaTime;
            float newWeight = Mathf.Lerp(initialWeight, weight, timer / duration);
            head.weight = newWeight;
            yield return null;
        }

        // Forces the exact target at the end, and covers a zero duration, where the loop never
        // runs and the weight jumps at once.
        head.weight = weight;
    }

    /// <summary>
    /// Swaps the empty tray for the order tray and shows one food and one drink; order values 1 to
    /// 3 map to the objects below, and any other value shows nothing for that slot.
    /// </summary>
    public void SetFoodTray()
    {
        oldTray.SetActive(false);
        orderTray.SetActive(true);

        switch (GameManager.instance.dinerManager.foodOrder)
        {
            case 1:
                burger.SetActive(true);
                break;
            case 2:
                sandwich.SetActive(true);
                break;
            case 3:
                meatball.SetActive(true);
                break;
        }
        switch (GameManager.instance.dinerManager.drinkOrder)
        {
            case 1:
                soda.SetActive(true);
                break;
            case 2:
                coffee.SetActive(true);
                break;
            case 3:
                slush.SetActive(true);
                break;
        }
    }

    public void GeneralDialogue()
    {
        RaycastHit hit;
        // Clicks only count while the player is inside and not yet in a booth.
        if (GameManager.instance.dinerManager.dinerState == DinerManager.DinerState.PlayerInside)
        {

            // Ray runs from the mouse position through the main camera, up to 20 units, against
            // layerMask only, so she must be on a layer in that mask.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(GameManager.instance.inputHandler.mousePosition), out hit, 20f, layerMask))
            {
                // The hit has to be within 1.5 units and be this exact object, so clicks on her
                // from across the room or on other NPCs are ignored.
                if (GameManager.instance.inputHandler.mouseLeftClickDown && hit.distance < 1.5f)
                {
                    if (hit.collider.gameObject == this.gameObject)
                    {
                        if (!GameManager.instance.isConversing)
                        {
                            // Cancels the idle loop so Reached cannot send her walking mid-chat.
                            StopAllCoroutines();
                            GameManager.instance.phone.ClosePhone();
                            animator.SetInteger("State", 1);
                            GameManager.instance.firstPersonController.enabled = false;
                            GameManager.instance.ShowCursor();
                            moving = false;
                            conversing = true;
                            navMeshAgent.isStopped = true;
                            GameManager.instance.isConversing = true;
                            GameManager.instance.uIManager.StartDialogue("General");
                            UpdateHeadRig(head1, 1, 0.25f);//trackingA
                            // Reuses the intro state so Update drives the same first-person zoom
                            // and turn during the chat.
                            state = State.TalkToPlayerAtStart;
                            GameManager.instance.uIManager.controlsText.text = "";

                        }
                        footsteps.Stop();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Yarn command that fires the animator's Point trigger from dialogue without changing her
    /// state.
    /// </summary>
    [YarnCommand("WaitressPoint")]
    public void WaitressPoint()
    {
        animator.SetTrigger("Point");
    }

}
