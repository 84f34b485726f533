/*
 * Drives the scripted events of sequences 6 to 8 at the watch tower. Yarn dialogue commands,
 * trigger callbacks and coroutines change the shared `state` field, the singleton
 * `GameManager.instance` (conversation, cursor, death and movement flags) and a set of sequence
 * flags that later steps read. Starting a conversation sets a talking flag, and
 * ExitParkRangerConvo uses that flag to choose how to end it. In sequence 8 the hunt methods call
 * StopAllCoroutines first and only then start their own coroutines. That cancels every coroutine
 * this manager was running, including chase, relief and subtitle timers, before the jumpscare
 * timeline begins.
 */
using DG.Tweening;
using DistortionDreamPackAssembly;
using FirstPersonDrifter;
using PathCreation;

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Playables;
using Yarn.Unity;
using UnityEngine.UI;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using RealVHSPackAssembly;
using static UnityEngine.Rendering.PostProcessing.MotionBlur;
using UnityEngine.Audio;

public partial class WatchTowerManager : MonoBehaviour
{
    /// <summary>
    /// Gives control back to the player when the Yarn dialogue ends, then runs follow-up actions
    /// for whichever conversation was active. Both talking flags are cleared at the end, so a later
    /// exit cannot repeat a branch.
    /// </summary>
    [YarnCommand("ExitConvo")]
    public void ExitParkRangerConvo()
    {
        state = State.Inside;
        GameManager.instance.uIManager.controlsText.text = "";
        GameManager.instance.HideCursor();
        GameManager.instance.isConversing = false;
        GameManager.instance.firstPersonController.enabled = true;
        GameManager.instance.uIManager.EndDialogue(); 

        if (seq6TalkingToBilly)
        {
            // Counterpart of the UpdateHeadRig(1f, 0.25f) call made when the conversation starts.
            parkRanger.UpdateHeadRig(0f,0.25f);
            parkRanger.WalkDownstairs();
        }
        else if (seq6TalkingToBadGuy)
        {
            badGuySeq6.UpdateHeadRig(0f,0.25f);
            badGuySeq6.WalkAway();
            shackEntranceBlock.SetActive(false);
            // Layer 0 is Unity's Default layer. The bad guy and all its children, inactive ones
            // included, are moved back to it.
            SetLayerAllChildren(badGuySeq6.transform,0);
            StartCoroutine(TriggerSeq6BadGuySub());
            // Overrides the `State.Inside` set at the top, because after this conversation the
            // player is outside downstairs.
            state = State.OutsideDownstairs;
            seq6TriggerAmbDown.SetActive(false);
        }

        seq6TalkingToBilly = false;
        seq6TalkingToBadGuy = false;
    }

    /// <summary>
    /// Fades the "Ambience" mixer group over 2.5 seconds to `ambienceLevelInside`, not to a fixed
    /// zero, and fires the "Point" trigger on the bad guy's animator.
    /// </summary>
    [YarnCommand("AmbToZero")]
    public void AmbToZero()
    {
        StartCoroutine(FadeMixerGroup.StartFade(GameManager.instance.audioMixer, "Ambience", 2.5f, ambienceLevelInside));
        badGuySeq6.animator.SetTrigger("Point");
    }

    public void AmbToNegative16()
    {
        // Fades only when both flags are already true. A call made while either flag is false does
        // nothing, so a caller has to invoke it again once the second condition is met.
        if (seq6FoodEaten && seq6ReportDone)
        {
            StartCoroutine(FadeMixerGroup.StartFade(GameManager.instance.audioMixer, "Ambience", 2.5f, -16f));

        }
    }

    /// <summary>
    /// Starts the jumpscare effects, waits 6 seconds, then checks every frame until
    /// `seq6PlayerInConvoTrigger` is true before starting the bad guy conversation. The shack
    /// entrance stays blocked until that conversation ends in ExitParkRangerConvo.
    /// </summary>
    public IEnumerator BadGuyJumpscare()
    {
        badGuySeq6.StartJumpscare();

        shackEntranceBlock.SetActive(true);
        jumpscareBadguyAS.Play();
        StartCoroutine(badGuySeq6.LightOn());
        StartCoroutine(StopHeartbeat());
        gasp.Play();
        yield return new WaitForSeconds(6f);
        while (!seq6PlayerInConvoTrigger)
        {
            yield return null;
        }
        StartCoroutine(StartBadGuyConvo());


    }

    /// <summary>
    /// Lets the heartbeat play for 15 seconds before fading it out over 1 second.
    /// </summary>
    public IEnumerator StopHeartbeat()
    {
        heartBeatBadguyAS.Play();
        yield return new WaitForSeconds(15f);
        StartCoroutine(FadeAudioSource.FadeToZeroAndReset(heartBeatBadguyAS, 1f, 0f));

    }

    /// <summary>
    /// Stores the value that BadGuyJumpscare polls each frame to decide when the conversation may
    /// start.
    /// </summary>
    public void BadGuyConvoTrigger(bool trigger)
    {
        seq6PlayerInConvoTrigger = trigger;
    }

    public IEnumerator StartBadGuyConvo()
    {
        // Made Coroutine to avoid closing phone in the start of the conversation
      
            state = State.Talking;
       
        // `state` is set to Talking right away, but the dialogue UI opens only after this 1-second
        // wait.
        yield return new WaitForSeconds(1f);
        GameManager.instance.uIManager.controlsText.text = "";
        GameManager.instance.ShowCursor();
        GameManager.instance.isConversing = true;
        GameManager.instance.uIManager.StartDialogue("Seq6BadGuy");
        GameManager.instance.firstPersonController.enabled = false;
        badGuySeq6.UpdateHeadRig(1f, 0.25f);
        // ExitParkRangerConvo reads this flag to run the bad guy exit branch.
        seq6TalkingToBadGuy = true;
    }

    /// <summary>
    /// Sets the layer on `root` and on every descendant. With `includeInactive: true`, disabled
    /// children are changed as well.
    /// </summary>
    private void SetLayerAllChildren(Transform root, int layer)
    {
        root.gameObject.layer = layer;
        var children = root.GetComponentsInChildren<Transform>(includeInactive: true);

        foreach (var child in children)
        {
            child.gameObject.layer = layer;
        }
    }
    
    public IEnumerator TriggerSeq6BadGuySub()
    {
        // The subtitle appears 3 seconds after the conversation ends and stays for 5 seconds.
        yield return new WaitForSeconds(3f);
        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "CreepyVibes"), 5f);

    }
    /// <summary>
    /// Waits 5 seconds, then checks every frame until the player is in `State.Inside` and no UI
    /// transition is running. The conversation therefore cannot start while the player sits in the
    /// chair, uses the computer or is mid-transition.
    /// </summary>
    public IEnumerator TriggerSeq6StandUpConvoConnor()
    {
        yield return new WaitForSeconds(5f);
        bool waitTillInside = true;
        while (waitTillInside)
        {
            if (state == State.Inside && state != State.OnChair && state != State.InComputer && !GameManager.instance.uIManager.inTransition)
            {
                waitTillInside = false;
            }
            yield return null;
        }
        Seq6StandUpConvoConnor();
        // Set after the conversation has started, not after it finishes.
        seq6ConnorStandUpDone = true;
    }

    public void Seq6StandUpConvoConnor()
    {
        // The phone is closed before the dialogue opens, so the two UIs never overlap.
        GameManager.instance.phone.ClosePhone();
        state = State.OnRadioStanding;
        GameManager.instance.uIManager.StartDialogue("Seq6ConnorStandUp");
        GameManager.instance.isConversing = true;
        GameManager.instance.ShowCursor();
        GameManager.instance.uIManager.controlsText.text = "";
        // Walking is disabled during the standing radio conversation. ExitParkRangerConvo turns it
        // back on.
        GameManager.instance.firstPersonController.enabled = false;
        TurnOnRadioLight();
    }

    [YarnCommand("CamperNotDead")]
    public void CamperNotDead()
    {
        // PlayerPrefs stores the choice on disk, so "CamperDead" keeps the value 0 until a later
        // save overwrites it.
        PlayerPrefs.SetInt("CamperDead", 0);
    }

    [YarnCommand("CamperDead")]
    public void CamperDead()
    {
        // Writes 1 to the same key that CamperNotDead sets to 0.
        PlayerPrefs.SetInt("CamperDead", 1);
    }

    /// <summary>
    /// Starts the sequence 7 radio conversation after a 1-second delay. Instead of the first-person
    /// controller it disables `movingCam` and `fovZoom`, then enables the computer collider and
    /// `canGetUpFromChair`.
    /// </summary>
    public IEnumerator Seq7ConvoAtStart()
    {
        yield return new WaitForSeconds(1f);
        GameManager.instance.phone.ClosePhone();
        state = State.OnRadio;
        GameManager.instance.uIManager.StartDialogue("Seq7Connor");
        GameManager.instance.isConversing = true;
        GameManager.instance.ShowCursor();
        GameManager.instance.uIManager.controlsText.text = "";
        movingCam.enabled = false;
        fovZoom.enabled = false;
        TurnOnRadioLight();
        computer.GetComponent<BoxCollider>().enabled = true;
        canGetUpFromChair = true;
    }

    /// <summary>
    /// Restores power by turning the interior lights, lamps and outside lights back on and enabling
    /// the emission keywords on their materials. The light switch box does the opposite and loses
    /// emission. Finally it activates the trigger that leads to Seq7FadeOut.
    /// </summary>
    public void PowerBack()
    {
        middleLight.SetActive(true);
        tubeLight.SetActive(true);
        tubeLightMaterial.EnableKeyword("_EMISSION");
        lightSwitchBox.DisableKeyword("_EMISSION");
        lampMaterial2.SetFloat("_Brightness", 1f);
        lamp.SetActive(true);
        lampMaterial.EnableKeyword("_EMISSION");
        bedSideLamp.EnableKeyword("_EMISSION");
        bedSideLampLight.SetActive(true);
        foreach (GameObject l in outsideLights)
        {
            l.SetActive(true);
        }
        floodLight.EnableKeyword("_EMISSION");
        Seq7FadeOutTrigger.SetActive(true);
    
    }

     /// <summary>
     /// Turns on only the outside lights and flood light emission, without the interior lights or
     /// the fade-out trigger that PowerBack also enables.
     /// </summary>
     public void FloodLightsBackOn()

     {

            foreach (GameObject l in outsideLights)
        {
            l.SetActive(true);
        }
        floodLight.EnableKeyword("_EMISSION");

    
    }

    public void PowerOut()
    {
        StartCoroutine(PowerOutSequence());
        // The flag is set as soon as PowerOutSequence starts, not when it finishes.
        seq7UpdateDone = true;

    }

    public void Seq7FadeOut()
    {
        StartCoroutine(GameManager.instance.uIManager.FadeOutSeq7());
    }

    public void Seq7DrenchedSub()
    {
        // Uses the ShowSubAndClose overload without a duration, unlike the calls elsewhere in this
        // file that pass 5f.
        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq7Drenched"));
        
    }
    public void PeeStairsSub()
    {
        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "PeeStairs"));
        
    }

    public void DisableStairBlocker()
    {
        seq8TriggerStopFromGoingUp.SetActive(false);
    }

    public void Seq8RunSub()
    {
        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq8MakeARun"));

    }

    /// <summary>
    /// Sets `isConversing` before BedConvoSeq8 runs. Nothing follows the 0.1-second wait.
    /// </summary>
    public IEnumerator StartBedConvoSeq8()
    {
        GameManager.instance.isConversing =true;
        BedConvoSeq8();
        yield return new WaitForSeconds(0.1f);
       
    }

    /// <summary>
    /// The radio conversation held from the bed disables the bed camera look and zoom components
    /// instead of the first-person controller.
    /// </summary>
    public void BedConvoSeq8()
    {
        GameManager.instance.phone.ClosePhone();
        bedMovingCam.enabled = false;
        bedFovZoom.enabled = false;
        state = State.OnRadioBed;
        GameManager.instance.uIManager.StartDialogue("Seq8Connor");
        GameManager.instance.isConversing = true;
        GameManager.instance.ShowCursor();
        GameManager.instance.uIManager.controlsText.text = "";
        TurnOnRadioLight();
    }
 public void Seq8StandUpConvoConnor()
    {

        // The flag is raised before the dialogue starts, so it is already true while the
        // conversation is running.
        seq8ConnorConvo2Done = true;
        GameManager.instance.phone.ClosePhone();
        state = State.OnRadioStanding;
        GameManager.instance.uIManager.StartDialogue("Seq8StandUp");
        GameManager.instance.isConversing = true;
        GameManager.instance.ShowCursor();
        GameManager.instance.uIManager.controlsText.text = "";
        GameManager.instance.firstPersonController.enabled = false;
        TurnOnRadioLight();
    }
    public void TurnOffConnorLight()
    {
        // Swaps the other tower's material to `otherTowerOff`.
        otherTower.material = otherTowerOff;
    }

    public IEnumerator Seq8CultSeenSubs()
    {
        // Set first so that Seq8Mount can show or clear the photo prompt from now on.
        canMount = true;
        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq8DidntKnow"), 5f);
        yield return new WaitForSeconds(5f);
        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq8TakeEvidence"), 5f);
        // The two subtitles take 5 seconds and 7 seconds, so the photo prompt check runs about 12
        // seconds after the camp is seen. It shows the prompt only if the player is still in the
        // mount area and has not mounted.
        yield return new WaitForSeconds(7f);

        if (inMountArea && !mounted)
        {
            GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "TakePhoto");
        }
    }

    /// <summary>
    /// After 3 seconds, checks every frame whether the player has the camp in view. Binoculars must
    /// be active, the FOV must be zoomed below 12, and the viewpoint must project inside the
    /// screen.
    /// </summary>
    public IEnumerator Seq8CultSeen()
    {
        yield return new WaitForSeconds(3f);
        bool exit = false;
        while (!exit)
        {
            Vector3 cultViewpointPos = GameManager.instance.fpCamera.WorldToViewportPoint(cultViewpoint.position);
            // WorldToViewportPoint puts visible points at x and y strictly between 0 and 1, with z
            // > 0 in front of the camera. For example, (0.5, 0.5, 40) passes, (1.2, 0.5, 40) is
            // off screen to the right, and any negative z is behind the camera.
            bool cultCampOnScreen = cultViewpointPos.z > 0 && cultViewpointPos.x > 0 && cultViewpointPos.x < 1 && cultViewpointPos.y > 0 && cultViewpointPos.y < 1;
            Debug.Log("bino.binocularsActive "+ bino.binocularsActive+ "fieldOfView " + GameManager.instance.fpCamera.fieldOfView + "cultCampOnScreen "+ cultCampOnScreen);
            if (bino.binocularsActive && GameManager.instance.fpCamera.fieldOfView< 12f)
            {
                if (cultCampOnScreen)
                {
                    StartCoroutine(Seq8CultSeenSubs());
                    cultNoticed.Play();
                    exit = true;
                }
            }
            yield return null;
        }
        // The whistle plays 3 seconds after the camp is noticed.
        yield return new WaitForSeconds(3f);
        seq8WhistleAS.Play();
    }

    /// <summary>
    /// Records whether the player is in the mount area. On entering, it shows the photo prompt only
    /// if the camp was seen, the flash has not gone off and `canMount` is set. On leaving, it
    /// clears the prompt. Entering after the flash has gone off leaves the text unchanged.
    /// </summary>
    public void Seq8Mount(bool inMount)
    {
        inMountArea = inMount;
        if (inMountArea && seq8CultSeen && !seq8FlashWentOff && canMount)
        {
            GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "TakePhoto");
        }
        if (!inMountArea && seq8CultSeen && canMount)
        {
            GameManager.instance.uIManager.controlsText.text = "";
        }
    }

    public void Seq8CultistEnableAndLookAt(){
        StartCoroutine(CultistNoticedSequence());

    }

    public void DoorSlam()
    {
        // Unity's integer Random.Range excludes the upper bound, so any clip from index 0 to
        // Length - 1 can be picked.
        doorSlamAS.clip = doorSlamClips[Random.Range(0,doorSlamClips.Length)];
        doorSlamAS.Play();
        // The first tween swings the door to z -148.6 in 0.05 seconds. The second starts after a
        // 0.05-second delay and returns it to `closeZ`, giving a 0.1-second rattle. Without the
        // delay, both tweens would drive the same rotation at once.
        door.transform.DOLocalRotate(new Vector3(-90,0,-148.6f),0.05f);
        door.transform.DOLocalRotate(new Vector3(-90,0,closeZ),0.05f).SetDelay(0.05f);
    }

    public void DoorSlamOpen()
    {
        // Opens over 0.3 seconds to `openZ` and records `isDoorOpen`.
        door.transform.DOLocalRotate(new Vector3(-90,0,openZ),0.3f);
        doorOpenAS.Play();
        isDoorOpen = true;
        doorBreakOpenAS.Play();
        pissedOffAS.Stop();
    }

    /// <summary>
    /// Maps trigger indices 0 to 10 onto areas A to K. Any other value leaves `area` unchanged.
    /// </summary>
    public void EnterArea(int i)
    {
        switch (i)
        {
            case 0:
                area = Seq8Area.A;
                break;
            case 1:
                area = Seq8Area.B;
                break;
            case 2:
                area = Seq8Area.C;
                break;
            case 3:
                area = Seq8Area.D;
                break;
            case 4:
                area = Seq8Area.E;
                break;
            case 5:
                area = Seq8Area.F;
                break;
            case 6:
                area = Seq8Area.G;
                break;
            case 7:
                area = Seq8Area.H;
                break;
            case 8:
                area = Seq8Area.I;
                break;
            case 9:
                area = Seq8Area.J;
                break;
            case 10:
                area = Seq8Area.K;
                break;
        }
    }

    public void Seq8JumpscareInitialize()
    {
        seq8TriggerJumpScare = true;
        cultistSeq8.isChase = false;
        // Within 3 units the close variant runs. For example, a distance of 2.5 picks `closeHunt`
        // and Seq8HuntTriggeredClose, while 5 picks `farHunt` and the far variant. The clip is
        // assigned before the hunt method so that its Play call uses the right clip.
        if (Vector3.Distance(GameManager.instance.playerFP.transform.position, cultistSeq8.transform.position) < 3)
        {
            hauntingAS.clip = closeHunt;
            Seq8HuntTriggeredClose();

        }
        else
        {
            hauntingAS.clip = farHunt;
            Seq8HuntTriggeredFar();

        }
        GameManager.instance.isConversing = true;
    }



    /// <summary>
    /// Far hunt. It stops every coroutine on this manager and on the cultist, mutes the ambience
    /// group at -80 dB and halts all chase audio. If stairs footsteps were audible, it records that
    /// so they can resume after the pause. Because StopAllCoroutines runs first, the
    /// Seq8WaitForFarScare coroutine started below is not cancelled.
    /// </summary>
    public void Seq8HuntTriggeredFar()
    {
        StopAllCoroutines();
        cultistSeq8.StopAllCoroutines();
        seq8JumpscareChasing = false;
        GameManager.instance.audioMixer.SetFloat("Ambience", -80f);
        if (cultistSeq8.footstepsStairs.isPlaying)
        {
            isStairsFootstepsPlaying = true;
        }
        cultistSeq8.realizeAS.Play();
        cultistSeq8.whistlingAS.Stop();
        finalRunningAS.Stop();
        cultistSeq8.HideFlashLight();
        cultistSeq8.faceTarget = false;
        GameManager.instance.ambienceSeq8AudioSource.Stop();
        seq8JumpscareHaunting = true;

        cultistSeq8.StopWalking();
        seq8FarJumpscare = true;
        seq8WaitForFarScare = true;
        StartCoroutine(Seq8WaitForFarScare());
        cultistSeq8.navMeshAgent.speed = 0;
        pissedOffAS.Stop();
        chaseUpstairsAS.Stop();
        cultistSeq8.runningOnGrassAS.Stop();
        cultistSeq8.runningOnStairsAS.Stop();

        cultistSeq8.sickle.SetActive(true);
    }

    /// <summary>
    /// Close hunt. It performs the same teardown as the far variant but plays the haunting clip
    /// once, right away, without the 1-second turn-to-face wait and without the realize sound.
    /// </summary>
    public void Seq8HuntTriggeredClose()
    {

        StopAllCoroutines();
        cultistSeq8.StopAllCoroutines();
        seq8JumpscareChasing = false;
        GameManager.instance.audioMixer.SetFloat("Ambience", -80f);
        if (cultistSeq8.footstepsStairs.isPlaying)
        {
            isStairsFootstepsPlaying = true;
        }

        cultistSeq8.whistlingAS.Stop();
        cultistSeq8.HideFlashLight();
        cultistSeq8.faceTarget = false;
        GameManager.instance.ambienceSeq8AudioSource.Stop();
        seq8JumpscareHaunting = true;

        cultistSeq8.StopWalking();
        seq8CloseJumpscare = true;
        // Set and then cleared again later in this same call, so no other code sees it as true for
        // the close variant.
        seq8WaitForFarScare = true;
        cultistSeq8.navMeshAgent.speed = 0;
        pissedOffAS.Stop();
        finalRunningAS.Stop();
        chaseUpstairsAS.Stop();
        cultistSeq8.runningOnGrassAS.Stop();
        cultistSeq8.runningOnStairsAS.Stop();
        cultistSeq8.sickle.SetActive(true);

        if (state == State.UnderBed)
        {
            cultistSeq8.isFacingUnderBed = true;
            cultistSeq8.LookAtPlayerUnderBed();
        }
        else
        {
            cultistSeq8.LookAtPlayer();
        }
        // The stairs footsteps are paused and resumed below only if they were audible when the
        // hunt began.
        cultistSeq8.footstepsStairs.Pause();
       
     
        hauntingAS.loop = false;
        hauntingAS.Play();
        if (isStairsFootstepsPlaying)
        {
            cultistSeq8.footstepsStairs.Play();
        }
        seq8WaitForFarScare = false;
        cultistSeq8.UpdateHeadRig(cultistSeq8.head, 1f, 0.25f);
        sickleOnBeltSeq8.SetActive(false);
        sickleInHandSeq8.SetActive(true);
        // Camera shake starts only while the player is still alive.
        if (!GameManager.instance.isDead)
        {
            StartCoroutine(EnableCameraShake());
            StartCoroutine(EnableCameraShakeUnderBed());
        }
    }

    /// <summary>
    /// Keeps the cultist facing the player, or facing under the bed, every frame for about one
    /// second of accumulated frame time (roughly 60 frames at 60 fps). Then it loops the haunting
    /// audio, resumes footsteps, puts the sickle in hand and starts the shake.
    /// `seq8WaitForFarScare` stays true for the whole wait.
    /// </summary>
    IEnumerator Seq8WaitForFarScare()
    {
        if (state == State.UnderBed)
        {
            cultistSeq8.isFacingUnderBed = true;
            cultistSeq8.LookAtPlayerUnderBed();
        }
        else
        {
            cultistSeq8.LookAtPlayer();
        }
        cultistSeq8.footstepsStairs.Pause();
        cultistSeq8.runningOnGrassAS.Stop();
        cultistSeq8.runningOnStairsAS.Stop();
        float timer = 0f;
        while (timer < 1)
        {
            timer += Time.deltaTime;
            yield return null;
            if (state == State.UnderBed)
            {
                cultistSeq8.LookAtPlayerUnderBed();
            }
            else
            {
                cultistSeq8.LookAtPlayer();
            }
        }
        hauntingAS.loop = true;
        hauntingAS.Play();
        if (isStairsFootstepsPlaying)
        {
            cultistSeq8.footstepsStairs.Play();
        }
        seq8WaitForFarScare = false;
        cultistSeq8.UpdateHeadRig(cultistSeq8.head, 1f, 0.25f);
        sickleOnBeltSeq8.SetActive(false);
        sickleInHandSeq8.SetActive(true);
        if (!GameManager.instance.isDead)
        {
            StartCoroutine(EnableCameraShake());
            StartCoroutine(EnableCameraShakeUnderBed());
        }
    }

    /// <summary>
    /// Jumpscare for a player who is not under the bed. `isDead` is set first, so pending shake
    /// coroutines that check it stay off. After the post effects turn on, the stab plays at 0.1
    /// seconds, the scream at 0.2 seconds, and Death is called about 10.2 seconds after the start.
    /// </summary>
    IEnumerator Seq8PerformJumpscareAtRun()
    {
        GameManager.instance.cameraShake.enabled = false;
        cultistSeq8.footstepsStairs.Stop();
        jumpscareLight.SetActive(true);
        GameManager.instance.audioMixer.SetFloat("Ambience", -80f);
        GameManager.instance.isDead = true;

        GameManager.instance.phone.ClosePhone();
        GameManager.instance.phone.enabled = false;
        anomaly.enabled = true;
        blurFocus.enabled = true;
        distortionDream.enabled = true;
        realVHS.enabled = true;
        filmGrain.enabled = true;
        bloodPlus.enabled = true;
        GameManager.instance.firstPersonController.enabled = false;
        cultistSeq8.JumpScarePose();
        cultistSeq8.footstepsStairs.Stop();
        cultistSeq8.footstepsInside.Stop();
        cultistSeq8.runningOnGrassAS.Stop();
        cultistSeq8.runningOnStairsAS.Stop();
        yield return new WaitForSeconds(0.1f);
        glitchBeforeQuitAS.Play();
        heartBeatAS.Play();
        cultistSeq8.JumpscareMove();
        cultistSeq8.knifeStabAS.Play();
        yield return new WaitForSeconds(0.1f);
        guyScreamAS.Play();
        yield return new WaitForSeconds(10f);
        GameManager.instance.Death();
    }

    /// <summary>
    /// Under-bed version of the same timeline. It uses the under-bed light, effects and camera
    /// components and calls no JumpscareMove.
    /// </summary>
    IEnumerator Seq8PerformJumpscareUnderBed()
    {
        cameraShakeUnderBed.enabled = false;
        cultistSeq8.footstepsStairs.Stop();
        jumpScareLightUnderBed.SetActive(true);
        GameManager.instance.audioMixer.SetFloat("Ambience", -80f);
        GameManager.instance.isDead = true;

        GameManager.instance.phone.ClosePhone();
        GameManager.instance.phone.enabled = false;
        anomalyUnderBed.enabled = true;
        blurFocusUnderBed.enabled = true;
        distortionDreamUnderBed.enabled = true;
        realVHSUnderBed.enabled = true;
        filmGrainUnderBed.enabled = true;
        bloodPlusUnderBed.enabled = true;
        movingCamUnderBed.enabled = false;
        fovZoomUnderBed.enabled = false;
        cultistSeq8.JumpScarePoseUnderBed();
        cultistSeq8.footstepsStairs.Stop();
        cultistSeq8.footstepsInside.Stop();
        yield return new WaitForSeconds(0.1f);
        glitchBeforeQuitAS.Play();
        heartBeatAS.Play();
        cultistSeq8.knifeStabAS.Play();
        yield return new WaitForSeconds(0.1f);
        guyScreamAS.Play();
        yield return new WaitForSeconds(10f);
        GameManager.instance.Death();

    }

    /// <summary>
    /// Rechecks `isDead` after 0.2 seconds, so a death in that window keeps the under-bed shake
    /// disabled.
    /// </summary>
    IEnumerator EnableCameraShakeUnderBed()
    {
        yield return new WaitForSeconds(0.2f);
        if (!GameManager.instance.isDead)
        {
            cameraShakeUnderBed.enabled = true;
        }
    }

    public void LookAtCultist(float duration){
        StartCoroutine(LookAtCultistFor(duration));

    }

    public void Seq8TriggerChase()
    {
        StartCoroutine(JumpscareChase());
    }

    /// <summary>
    /// Ends the chase by lowering sprint speed to 3.5 on ground types 1, 3 and 4.
    /// WaitHeartBeatStopAndAmb later raises the same three entries to 4.
    /// </summary>
    public void StopChase()
    {
        seq8JumpscareChasing = false;
        GameManager.instance.firstPersonController.GroundTypes[1].sprintSpeed = 3.5f;
        GameManager.instance.firstPersonController.GroundTypes[3].sprintSpeed = 3.5f;
        GameManager.instance.firstPersonController.GroundTypes[4].sprintSpeed = 3.5f;
        cultistSeq8.GoToJ1();
    }

    public void HeartBeatAndNoAmb()
    {
        // Volume is zeroed before Play, so the heartbeat fades in from silence instead of starting
        // at its old level.
        horrorHeartBeatAS.volume = 0f;
        horrorHeartBeatAS.Play();
        StartCoroutine(FadeAudioSource.StartFade(GameManager.instance.watchTowerManager.horrorHeartBeatAS, 3f, 0.5f, 0f));
        // The ambience group fades to -80 dB over 1 second.
        StartCoroutine(FadeMixerGroup.StartFade(GameManager.instance.audioMixer, "Ambience", 1f, -80f));
    }

    public void HeartBeatStopAndAmb()
    {
        // Skips the recovery entirely while either hunt is active.
        if (!seq8JumpscareHaunting && !seq8JumpscareHaunting2)
        {
            StartCoroutine(WaitHeartBeatStopAndAmb());
        }
    }

    /// <summary>
    /// Recovery timeline. Relief plays at 0 seconds, ambience returns to -5 dB and the heartbeat
    /// fades at 2 seconds, and post-relief music fades in at 5 seconds. The hunt flags are
    /// rechecked at each stage because a hunt can begin during the waits.
    /// </summary>
    IEnumerator WaitHeartBeatStopAndAmb()
    {
        if (!seq8JumpscareHaunting && !seq8JumpscareHaunting2 && !seq8FarJumpscare)
        {
            reliefAS.Play();
        }
        yield return new WaitForSeconds(2);
        if (!seq8JumpscareHaunting && !seq8JumpscareHaunting2)
        {
            StartCoroutine(FadeMixerGroup.StartFade(GameManager.instance.audioMixer, "Ambience", 1f, -5f));
            StartCoroutine(FadeAudioSource.FadeToZeroAndReset(GameManager.instance.watchTowerManager.horrorHeartBeatAS, 1f, 0f));
        }
        yield return new WaitForSeconds(3);
        if (!seq8JumpscareHaunting && !seq8JumpscareHaunting2 && !seq8FarJumpscare)
        {
            postReliefAS.volume = 0f;
            postReliefAS.Play();
            StartCoroutine(FadeAudioSource.StartFade(postReliefAS, 1f, 1f, 0f));
            
        }
        // The sprint speeds are restored whether or not a hunt started during the waits.
        GameManager.instance.firstPersonController.GroundTypes[1].sprintSpeed = 4f;
        GameManager.instance.firstPersonController.GroundTypes[3].sprintSpeed = 4f;
        GameManager.instance.firstPersonController.GroundTypes[4].sprintSpeed = 4f;

    }

    /// <summary>
    /// Activates every crowd cultist and turns its head rig toward the player.
    /// </summary>
    public void CrowdJumpScare()
    {
        finalRunningAS.Stop();
        postReliefAS.Stop();

        foreach (var cultist in cultistCrowd)
        {
            cultist.gameObject.SetActive(true);
            cultist.UpdateHeadRig(cultist.head, 1f, 0.25f);
        }
    }
    
    public void CrowdMoveToPlayer()
    {
        foreach (var cultist in cultistCrowd)
        {
            cultist.FollowPlayer();
            cultist.followPlayer = true;
        }
    }

    /// <summary>
    /// Crowd hunt. It stops all coroutines like the other hunts, then calls
    /// Seq8WaitForFarScareCrowd as a plain method, so the attacker reacts at once without the
    /// 1-second wait.
    /// </summary>
    public void Seq8HuntTriggeredCrowd()
    {
        StopAllCoroutines();
        cultistSeq8.StopAllCoroutines();
        GameManager.instance.audioMixer.SetFloat("Ambience", -80f);
        if (cultistSeq8.footstepsStairs.isPlaying)
        {
            isStairsFootstepsPlaying = true;
        }

        GameManager.instance.ambienceSeq8AudioSource.Stop();
        cultistCrowdAttacker.StopWalking();
        Seq8WaitForFarScareCrowd();
        cultistSeq8.navMeshAgent.speed = 0;
        pissedOffAS.Stop();
        chaseUpstairsAS.Stop();
    }

    public void Seq8WaitForFarScareCrowd()
    {
       
         cultistCrowdAttacker.LookAtPlayer();
        hauntingAS.loop = true;
        hauntingAS.Play();
       cultistCrowdAttacker.UpdateHeadRig(cultistCrowdAttacker.head, 1f, 0.25f);
         cultistCrowdAttacker.FollowPlayer();
        cultistCrowdAttacker.followPlayer = true;
        cultistCrowdAttacker.sickle.SetActive(true);
        // Second haunting flag, which HeartBeatStopAndAmb and WaitHeartBeatStopAndAmb also check
        // before playing relief audio.
        seq8JumpscareHaunting2 = true;
        if (!GameManager.instance.isDead)
        {
            StartCoroutine(EnableCameraShakeUnderBed());
        }
    }
    /// <summary>
    /// Crowd attacker version of the run jumpscare. Effects turn on at once, the stab plays at 0.1
    /// seconds, the scream at 0.2 seconds, and Death is called about 10 seconds later.
    /// </summary>
    IEnumerator Seq8PerformJumpscareAtRunCrowd()
    {
        GameManager.instance.cameraShake.enabled = false;
        jumpscareLight.SetActive(true);
        GameManager.instance.audioMixer.SetFloat("Ambience", -80f);
        GameManager.instance.isDead = true;

        GameManager.instance.phone.ClosePhone();
        GameManager.instance.phone.enabled = false;
        anomaly.enabled = true;
        blurFocus.enabled = true;
        distortionDream.enabled = true;
        realVHS.enabled = true;
        filmGrain.enabled = true;
        bloodPlus.enabled = true;
        GameManager.instance.firstPersonController.enabled = false;
        cultistCrowdAttacker.JumpScarePose();
        
        cultistCrowdAttacker.grassRunAS.Stop();
        yield return new WaitForSeconds(0.1f);
        
        glitchBeforeQuitAS.Play();
        heartBeatAS.Play();
        cultistCrowdAttacker.JumpscareMove();
        cultistCrowdAttacker.knifeStabAS.Play();
        yield return new WaitForSeconds(0.1f);
        guyScreamAS.Play();
        yield return new WaitForSeconds(10f);
        GameManager.instance.Death();
    }

    public void TriggerOutro()
    {
        StartCoroutine(GameManager.instance.uIManager.FadeOutSeq8());

    }

    public void ConversationConnorNoTime()
    {   
        // Does nothing unless the player is in the chair. From there it takes the player off the
        // computer and starts the "Radiostart" conversation.
        if (state == State.OnChair)
        {
            firstRadioConversationDone = true;
            state = State.OnRadio;
            GameManager.instance.onComputer =false;
            GameManager.instance.uIManager.computerUI.gameObject.SetActive(false);
            GameManager.instance.uIManager.crosshairParent.SetActive(true);
            GameManager.instance.watchTowerManager.movingCam.enabled =true;
            movingCam.enabled = false;
            fovZoom.enabled =false;
            GameManager.instance.uIManager.controlsText.text = "";
            GameManager.instance.ShowCursor();
            GameManager.instance.isConversing = true;
            GameManager.instance.uIManager.StartDialogue("Radiostart");
            // Both stove flags are raised so that the stove conversation is triggered next and can
            // be repeated.
            toTriggerStoveConvo = true;
            repeatStoveConvo = true;
            TurnOnRadioLight();
        }
    }


}
