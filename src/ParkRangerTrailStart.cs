/*
 * Runs a ranger character through a scripted sequence: a jump-scare approach, talks with the
 * player, a walk to a chair and a sit, a return to the player, opening a gate, and a final walk
 * back to the chair. Update acts on the current State each frame, while animation events, Yarn
 * commands and coroutines move the state on. Walking states use the NavMeshAgent, but the
 * jump-scare moves the transform directly with the agent disabled. The flags finalConvo and
 * finalConvo2 pick which dialogue node StartTalkToPlayer opens. The controls hint is held in
 * controlsText during dialogue and restored when the conversation exits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Animations.Rigging;
using DG.Tweening;
using Yarn.Unity;

public class ParkRangerTrailStart : MonoBehaviour
{
    NavMeshAgent navMeshAgent;
    Animator animator;

    //references
    public Transform lookHere;
    /// <summary>
    /// Local offset of lookHere taken in Start; ExitConversation reattaches lookHere to this
    /// transform and puts it back at this offset.
    /// </summary>
    public Vector3 lookHereAtStart;
    /// <summary>
    /// Last position given to the agent; the walking states test arrival by distance to this point,
    /// not by the agent's own path data.
    /// </summary>
    Vector3 navTarget;
    public bool conversing = false;
    /// <summary>
    /// Camera field of view read in Start; both talk states ease the camera toward this value minus
    /// 20 degrees.
    /// </summary>
    float fovAtStart;
    public Rig head;
    public Rig rightArm;
    public Rig leftArm;
    bool go = false;

    //General variables
    public bool moving = false;
    public State state;
    Vector3 lookPos;

    //General references
    public Transform targetPos1;
    public Transform targetPos2;
    public GameObject gun;
    public Transform chairWaypoint;
    public Transform chairTransform;
    public Transform chairGetUpTransform;
    public Transform gateWaypoint;
    public Transform gate;
    /// <summary>
    /// finalConvo turns true at the end of OpenGate. After that, SitDown no longer schedules GetUp
    /// and talks open the RangerFlashLight node. finalConvo2 is set by the End and End2 exits and
    /// takes priority, opening RangerAfterEnd.
    /// </summary>
    bool finalConvo = false;
    bool finalConvo2 = false;
    /// <summary>
    /// Turned true two seconds after the End exit by WaitForStandingConvo; while true, the Standing
    /// state restarts the talk whenever the ranger leaves the camera view.
    /// </summary>
    bool canTriggerStandingConvo = false;

    //Monitor
    public MeshRenderer monitorScreen;
    public Material material1;
    public Material material2;

    public AudioSource keysAS;
    public AudioSource gateAS;
    string controlsText;
    public AudioSource footsteps;
    float lerpSpeed = 3f;
    /// <summary>
    /// True while heading for targetPos1 in the jump-scare; it turns false once within 0.5 units,
    /// and the second leg toward targetPos2 begins.
    /// </summary>
    public bool pos1 = true;

    public enum State
    {
        Hiding,
        JumpscareMoveToPlayer,
        JumpscareTalkToPlayer,
        GoToChair,
        OnChair,
        GoToPlayer,
        TalkToPlayer,
        GoToGate,
        OnGate,
        Standing,
        GoToChairFinal,
    }

    void Start()
    {
        //Get components
        navMeshAgent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();

        //Set variables
        state = State.Hiding;

        // Relies on GameManager.instance and its camera already existing when this Start runs.
        fovAtStart = GameManager.instance.fpCamera.fieldOfView;
        head.weight = 1;
        lookHereAtStart = lookHere.localPosition;

        controlsText = "";
    }

    void Update()
    {
        switch (state)
        {
            case State.Hiding:
                break;
            case State.JumpscareMoveToPlayer:

                if (pos1)
                {
                    // First leg moves at 3 units per second and the second at 5; at 60 fps that is
                    // 0.05 and about 0.083 units per frame.
                    float step = 3 * Time.deltaTime; // calculate distance to move

                    transform.position = Vector3.MoveTowards(transform.position, targetPos1.position, step);

                    FaceTarget(targetPos1.position);

                    if (Vector3.Distance(targetPos1.position, transform.position) <= 0.5f)
                        pos1 = false;
                }
                else
                {
                    float step = 5 * Time.deltaTime; // calculate distance to move

                    transform.position = Vector3.MoveTowards(transform.position, targetPos2.position, step);

                    // On the second leg the ranger turns toward the player rather than toward the
                    // point he is moving to.
                    FaceTarget(GameManager.instance.playerFP.transform.position);

                    if (Vector3.Distance(targetPos2.position, transform.position) <= 0.1f)
                    {
                        state = State.JumpscareTalkToPlayer;

                        // The animator "State" integer is set to -1 in StartJumpScare, 0 in
                        // SetDestination, 1 here and in the talk, get-up and gate steps, and 3
                        // when sitting.
                        animator.SetInteger("State", 1);

                        animator.applyRootMotion = true;
                    }
                }

                break;
            case State.JumpscareTalkToPlayer:

                //Field of View
                GameManager.instance.fpCamera.fieldOfView = Mathf.Lerp(GameManager.instance.fpCamera.fieldOfView, fovAtStart - 20f, Time.deltaTime * lerpSpeed);

                //LookAt
                FaceTarget(GameManager.instance.playerFP.transform.position);
                break;

            case State.GoToChair:

                //Reached chair
                if (Vector3.Distance(navTarget, transform.position) <= 0.1)
                {
                    state = State.OnChair;
                    SitDown();
                }

                break;
            case State.GoToPlayer:
                
                // The destination is reissued every frame so the agent follows the moving player;
                // this also refreshes navTarget and lookPos.
                SetDestination(GameManager.instance.playerFP.transform);

                // Within 1.5 units the talk starts; StartTalkToPlayer changes the state, so this
                // fires only once per approach.
                if(Vector3.Distance(navTarget, transform.position) <= 1.5f)
                {
                    FaceTarget(lookPos);
                    StartTalkToPlayer();
                }

                break;
            case State.GoToGate:

                if(Vector3.Distance(navTarget, transform.position) <= 1f)
                {
                    // The state moves to OnGate before the coroutine starts, so later frames do
                    // not start it again; Update has no case for OnGate.
                    state = State.OnGate;
                    FaceTarget(lookPos);
                    StartCoroutine(OpenGate());
                }

                break;
            case State.TalkToPlayer:

                //Field of View
                GameManager.instance.fpCamera.fieldOfView = Mathf.Lerp(GameManager.instance.fpCamera.fieldOfView, fovAtStart - 20f, Time.deltaTime * lerpSpeed);

                //Lerp to lookHere
                var noteTargetDir = lookHere.position - GameManager.instance.fpCamera.transform.position;
                // Turns the player camera toward lookHere, covering 10 * deltaTime of the
                // remaining rotation each frame.
                GameManager.instance.fpCamera.transform.rotation = Quaternion.Lerp(GameManager.instance.fpCamera.transform.rotation, Quaternion.LookRotation(noteTargetDir), Time.deltaTime * 10f);

                //LookAt
                FaceTarget(GameManager.instance.playerFP.transform.position);
                
                break;

            case State.Standing:

                //Brings you back to the ranger
                if(canTriggerStandingConvo)
                {
                    Vector3 viewportPos = GameManager.instance.fpCamera.WorldToViewportPoint(lookHere.position);

                    // A viewport point is on screen only with x and y strictly between 0 and 1 and
                    // z positive, meaning in front of the camera. Once lookHere leaves that area,
                    // the talk restarts.
                    bool inViewport = (viewportPos.x > 0 && viewportPos.x < 1 && viewportPos.y > 0 && viewportPos.y < 1 && viewportPos.z > 0);

                    if (!inViewport)
                    {
                        StartTalkToPlayer();
                    }
                        
                }
                break;
            case State.GoToChairFinal:
                
                if(Vector3.Distance(navTarget, transform.position) <= 0.1)
                {
                    state = State.OnChair;
                    SitDown();
                }
                break;
            default:
                break;
        }
    }

    public void StartTalkToPlayer()
    {
        // Cancels every coroutine started on this component, such as a pending SitCoroutine,
        // OpenGate, WaitForStandingConvo or a head-rig blend, before the talk begins.
        StopAllCoroutines();

        state = State.TalkToPlayer;


        // When a conversation is already flagged, the player lock and ranger stop are skipped, but
        // the state, head rig and dialogue start still run.
        if (!GameManager.instance.isConversing)
        {
            GameManager.instance.phone.ClosePhone();

            //General
            animator.SetInteger("State", 1);

            footsteps.Pause();

            GameManager.instance.firstPersonController.enabled = false;
            GameManager.instance.ShowCursor();
            moving = false;
            conversing = true;
            navMeshAgent.isStopped = true;
            GameManager.instance.isConversing = true;
        }

        //Turn on head lookat
        UpdateHeadRig(head, 1f, 0.25f);

        // The node is chosen by priority: finalConvo2 first, then finalConvo, otherwise the keys
        // dialogue.
        if (finalConvo2)
        {
            GameManager.instance.uIManager.StartDialogue("RangerAfterEnd");
        }
        else if (finalConvo)
        {
            GameManager.instance.uIManager.StartDialogue("RangerFlashLight");
        }
        else
        {
            GameManager.instance.uIManager.StartDialogue("RangerKeys");
        }

        // Any visible controls hint is saved and cleared, then written back by ExitConversation.
        if (GameManager.instance.uIManager.controlsText.text != "")
        {
            controlsText = GameManager.instance.uIManager.controlsText.text;
            GameManager.instance.uIManager.controlsText.text = "";
        }
    }

    //Used by Animation
    public void StartJumpScare()
    {
        state = State.JumpscareMoveToPlayer;

        animator.SetInteger("State", -1);
        // The agent is disabled so it does not override the MoveTowards positions set in Update
        // during the jump-scare.
        navMeshAgent.enabled = false;
    }

    //Used by Animation
    public void TalkToPlayer()
    {
        GameManager.instance.isConversing = true;
        conversing = true;
        GameManager.instance.phone.ClosePhone();
        GameManager.instance.ShowCursor();

        // lookHere is detached to the ranger's parent so it stays put while the ranger turns;
        // ExitConversation reattaches it.
        lookHere.parent = transform.parent;

        state = State.JumpscareTalkToPlayer;
    }

    void SetDestination(Transform target)
    {
        navMeshAgent.enabled = true;

        // The look point is one unit in front of the target along its forward axis. FaceTarget
        // uses it when the ranger arrives at the player or the gate.
        lookPos = target.position + target.forward;

        animator.SetInteger("State", 0);

        //Animator
        animator.applyRootMotion = false;

        //Assign new nav target
        navTarget = target.position;

        //Set new nav target in Navigation Agent
        navMeshAgent.SetDestination(navTarget);
    }

    void FaceTarget(Vector3 destination)
    {
        Vector3 lookPos = destination - transform.position;
        // Y is zeroed so the ranger only turns about the vertical axis.
        lookPos.y = 0;
        Quaternion rotation = Quaternion.LookRotation(lookPos);
        // Covers 7 * deltaTime of the remaining turn each frame, about 12 percent at 60 fps.
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 7 * Time.deltaTime);
    }

    /// <summary>
    /// Called from Yarn dialogue. The string parameter hides the state field, so the field is
    /// written as this.state; an unrecognised string runs only the shared lookHere and
    /// controls-text steps below.
    /// </summary>
    [YarnCommand("ExitConversationPR")]
    public void ExitConversation(string state)
    {
        navMeshAgent.enabled = true;

        //GET UP
        if (state == "CheckComputer")
        {
            conversing = false;
            GameManager.instance.firstPersonController.enabled = true;
            GameManager.instance.HideCursor();
            GameManager.instance.isConversing = false;
            GameManager.instance.uIManager.EndDialogue();

            //Turn off head lookat
            UpdateHeadRig(head, 0f, 0.25f);

            navMeshAgent.isStopped = false;

            SetDestination(chairWaypoint);

            footsteps.Play();

            this.state = State.GoToChair;

            // Puts the scene manager back into its Normal state once the ranger heads for the
            // computer.
            GameManager.instance.trailStartManager.state = TrailStartManager.State.Normal;
        }

        //OPEN GATE
        else if (state == "OpenGate")
        {
            conversing = false;
            GameManager.instance.firstPersonController.enabled = true;
            GameManager.instance.HideCursor();
            GameManager.instance.isConversing = false;
            GameManager.instance.uIManager.EndDialogue();

            //Turn off head lookat
            UpdateHeadRig(head, 0f, 0.25f);

            navMeshAgent.isStopped = false;

            SetDestination(gateWaypoint);

            footsteps.Play();

            this.state = State.GoToGate;
        }
        //END
        else if (state == "End")
        {
            conversing = false;
            GameManager.instance.firstPersonController.enabled = true;
            GameManager.instance.HideCursor();
            GameManager.instance.isConversing = false;
            GameManager.instance.uIManager.EndDialogue();

            //Turn off head lookat
            UpdateHeadRig(head, 0f, 0.25f);

            this.state = State.Standing;

            GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "FlashlightUse");

            GameManager.instance.trailStartManager.flashLightRecieved = true;

            finalConvo2 = true;

            // Keeps the Standing re-trigger off for two seconds so the talk that just ended does
            // not restart at once.
            StartCoroutine(WaitForStandingConvo());
        }

        //END 2
        else if (state == "End2")
        {
            conversing = false;
            GameManager.instance.firstPersonController.enabled = true;
            GameManager.instance.HideCursor();
            GameManager.instance.isConversing = false;
            GameManager.instance.uIManager.EndDialogue();

            //Turn off head lookat
            UpdateHeadRig(head, 0f, 0.25f);

            navMeshAgent.isStopped = false;

            // The state is set before the destination; Update's GoToChairFinal case then checks
            // arrival against the new navTarget.
            this.state = State.GoToChairFinal;
            SetDestination(chairWaypoint);

            footsteps.Play();

            finalConvo2 = true;

            StartCoroutine(SubLookedSerious());
        }

        // Runs after every branch: it reattaches lookHere and restores its start offset after
        // TalkToPlayer or LookHereDeparent detached it.
        lookHere.parent = transform;
        lookHere.localPosition = lookHereAtStart;

        // The saved hint is written back only when one was saved, and the field is then emptied.
        if (controlsText != "")
        {
            GameManager.instance.uIManager.controlsText.text = controlsText;
            controlsText = "";
        }
    }

    public IEnumerator SubLookedSerious()
    {
        yield return new WaitForSeconds(2f);

        GameManager.instance.subtitle.ShowSubAndClose(
            F2FLocalizedText.GetLocalizedText("ep4_subs", "LookedSerious"),
            5f);
    }

    public IEnumerator WaitForStandingConvo()
    {
        // Cleared first so the Standing check stays off for the whole two-second wait, even if
        // this coroutine runs again.
        canTriggerStandingConvo = false;
        yield return new WaitForSeconds(2f);
        canTriggerStandingConvo = true;
    }

    [YarnCommand("TakeKeys")]
    public void TakeKeys()
    {
        GameManager.instance.uIManager.EndDialogue();

        StartCoroutine(GameManager.instance.uIManager.FadeTakeKeys());
    }

    [YarnCommand("TakeFlashLight")]
    public void TakeFlashLight()
    {
        GameManager.instance.uIManager.EndDialogue();

        StartCoroutine(GameManager.instance.uIManager.FadeTakeFlashLight());
    }

    [YarnCommand("EnableBadGuy")]
    public void EnableBadGuy()
    {
        StartCoroutine(GameManager.instance.trailStartManager.BadGuy());
    }

    //TURN ON HEAD RIG
    public void UpdateHeadRig(Rig head, float weight, float duration)
    {
        StartCoroutine(_UpdateHeadRig(head, weight, duration));
    }

    //TURN ON HEAD RIG
    IEnumerator _UpdateHeadRig(Rig head, float weight, float duration)
    {
        // Blends the weight linearly over duration; for 0.25 s at 60 fps that is about 15 steps.
        // The final assignment lands exactly on the target, and a duration of 0 or less sets it at
        // once.
        float timer = 0f;
        float initialWeight = head.weight;

        while (timer < duration)
        {
            timer += Time.deltaTime;
            head.weight = Mathf.Lerp(initialWeight, weight, timer / duration);
            yield return null;
        }

        head.weight = weight;
    }

    public void SitDown()
    {
        // The agent is disabled so it does not pull the ranger back after he is snapped onto the
        // chair transform.
        navMeshAgent.enabled = false;

        animator.applyRootMotion = false;

        animator.SetInteger("State", 3);

        footsteps.Pause();

        transform.position = chairTransform.position;
        transform.localRotation = chairTransform.localRotation;

        gun.SetActive(false);
        rightArm.weight = 1f;
        leftArm.weight = 1f;

        // Moves this object and its direct children to layer 0; grandchildren keep their layers.
        gameObject.layer = 0;
        foreach (Transform child in transform)
        {
            child.gameObject.layer = 0;
        }

        monitorScreen.material = material2;

        // Before the gate is opened, the ranger gets up after 10 seconds; after it, he stays
        // seated.
        if(!finalConvo)
            StartCoroutine(SitCoroutine());
    }

    IEnumerator SitCoroutine()
    {
        yield return new WaitForSeconds(10);

        GetUp();
    }

    public void GetUp()
    {
        monitorScreen.material = material1;

        StartCoroutine(_GetUp());
    }

    IEnumerator _GetUp()
    {
        animator.SetInteger("State", 1);

        animator.applyRootMotion = true;

        // Snaps to the chair waypoint before the agent is re-enabled, so the agent starts from a
        // point near where the walk began.
        transform.position = chairWaypoint.position;
        transform.localRotation = chairWaypoint.localRotation;

        navMeshAgent.enabled = true;

        rightArm.weight = 0f;
        leftArm.weight = 0f;

        // Waits one second on the get-up animation before walking toward the player.
        yield return new WaitForSeconds(1f);

        go = true;

        moving = true;

        footsteps.Play();


        SetDestination(GameManager.instance.playerFP.transform);

        footsteps.Play();

        state = State.GoToPlayer;
    }

    public IEnumerator OpenGate()
    {
        animator.SetInteger("State", 1);

        footsteps.Pause();

        animator.applyRootMotion = true;
        // The agent is stopped during the gate animation. The 0.5 s and 1.5 s waits cover the 1 s
        // DOTween rotation to local Y 90, and then the ranger walks back to the player.
        navMeshAgent.isStopped = true;

        yield return new WaitForSeconds(0.5f);

        gate.DOLocalRotate(new Vector3(0, 90, 0), 1f);

        gateAS.Play();

        yield return new WaitForSeconds(1.5f);

        navMeshAgent.isStopped = false;

        SetDestination(GameManager.instance.playerFP.transform);

        footsteps.Play();

        state = State.GoToPlayer;

        // Set last, so the next talk started on arrival opens RangerFlashLight.
        finalConvo = true;
    }

    public void LookHereDeparent()
    {
        lookHere.parent = transform.parent;
    }

    public void CheckOpenDoor()
    {
        // Opens the guard house door only while walking to the player, gate or chair, and only if
        // the door is closed and the player is not inside.
        if (state == State.GoToPlayer || state == State.GoToGate || state == State.GoToChair)
        {
            if (!GameManager.instance.trailStartManager.guardHouseDoorOpen)
            {
                if (!GameManager.instance.trailStartManager.isPlayerInside)
                {
                    GameManager.instance.trailStartManager.OpenGuardHouseDoor();
                }
            }
        }
    }

    public void CheckCloseDoor()
    {
        // Closes the door only on the last walk back to the chair.
        if (state == State.GoToChairFinal)
        {
            GameManager.instance.trailStartManager.CloseGuardHouseDoor();
        }
    }
}
