/*
 * Handles the player's physical and radio interactions in the watch tower. The door, microwave,
 * fridge and oven open and close with half-second DOTween rotations. Their OnComplete callbacks
 * settle lights, audio and cooking only after the motion ends, and they re-check the open flag in
 * case the player reopened the door mid-tween. PlayerInside, PlayerOutside and PlayerDownstairs
 * switch `state`, swap which objects carry the "Clickable" tag, and fire one-time story beats
 * gated by `seq` and per-sequence flags. StartRadio picks one Yarn dialogue node from `seq` and
 * progress flags. ExitRadio, exposed as a Yarn command, undoes the camera, cursor and control
 * changes according to the state the conversation began in. Several coroutines poll each frame
 * until the player is Inside and no UI transition runs, then open a standing conversation.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using Random = UnityEngine.Random;
using TMPro;
using Yarn.Unity;
using UnityEngine.Animations.Rigging;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;

public partial class WatchTowerManager : MonoBehaviour
{
    /// <summary>
    /// Sound and isDoorOpen change at once, while the door takes 0.5 s to reach its closed angle;
    /// which completion callback follows depends on the sequence and on seq5AmbStopped.
    /// </summary>
    public void CloseDoor()
    {
        doorCloseAS.Play();
        isDoorOpen = false;
        if (seq == Seq.Seq5)
        {
            // In Seq5, while no jumpscare haunting runs and the cultist has not left, each close
            // of the door can push the cultist's behaviour forward.
            if (!seq5JumpscareHaunting && !seq5CultistGone)
            {
                // Because && binds tighter than ||, this passes either when seq5CultistWalking is
                // set and the cultist is Hiding, or whenever it hides around the corner; the walk
                // then starts only if its ritual is unfinished.
                if (seq5CultistWalking && cultist.state == Cultist.State.Hiding || cultist.hidingAroundCorner)
                {
                    if (!cultist.ritualDone)
                    {
                        cultist.StartWalking();
                    }
                      
                }
                // Checked separately from the block above, so a finished ritual sends the cultist
                // downstairs whatever the walking or hiding flags say.
                if (cultist.ritualDone)
                {
                    cultist.WalkDownstairs();
                }
            }
            // After the Seq5 ambience was stopped, only a close made from inside clears the flag
            // and fades the interior loops back in. A close from outside rotates with no callback
            // and keeps the flag, so a later close from inside still restores the sound.
            if (seq5AmbStopped)
            {
                if (state == State.Inside)
                {
                    seq5AmbStopped = false;
                    door.transform.DOLocalRotate(new Vector3(-90, 0, closeZ), 0.5f, RotateMode.Fast).OnComplete(AmbienceFadeCloseDoor);
                }
                else
                {
                    door.transform.DOLocalRotate(new Vector3(-90, 0, closeZ), 0.5f, RotateMode.Fast);
                }

            }
            else
            {
                // The normal path: once the rotation ends, AmbienceSetCloseDoor picks the mixer
                // level.
                door.transform.DOLocalRotate(new Vector3(-90, 0, closeZ), 0.5f, RotateMode.Fast).OnComplete(AmbienceSetCloseDoor);
            }
        }
        else
        {
            door.transform.DOLocalRotate(new Vector3(-90, 0, closeZ), 0.5f, RotateMode.Fast).OnComplete(AmbienceSetCloseDoor);
        }

    }

    public void AmbienceSetOpenDoor()
    {
        // Writes the exposed "Ambience" parameter on the shared mixer directly, with no fade.
        GameManager.instance.audioMixer.SetFloat("Ambience", ambienceLevelOutside);
    }

    public void AmbienceSetCloseDoor()
    {
        // Reads state when the tween completes, not when closing began, so stepping outside during
        // the 0.5 s rotation yields the outside level.
        if (state == State.Inside)
        {
            GameManager.instance.audioMixer.SetFloat("Ambience", ambienceLevelInside);
        }
        else
        {
            GameManager.instance.audioMixer.SetFloat("Ambience", ambienceLevelOutside);
        }
    }

    public void AmbienceFadeCloseDoor()
    {
        // Each loop is started and then set to volume zero in the same frame, so it fades up from
        // silence instead of starting at full level.
        fireAS.Play();
        fireAS.volume = 0;
        StartCoroutine(FadeAudioSource.StartFade(fireAS, 1f, 1, 0f));

        fridgeRunningAS.Play();
        fridgeRunningAS.volume = 0;
        StartCoroutine(FadeAudioSource.StartFade(fridgeRunningAS, 1f, 1, 0f));

        generatorRunningAS.Play();
        generatorRunningAS.volume = 0;
        StartCoroutine(FadeAudioSource.StartFade(generatorRunningAS, 1f, 1, 0f));

        ambLoopAS.Play();
        // The mixer group fade to the inside ambience level runs in parallel with the three source
        // fades.
        StartCoroutine(FadeMixerGroup.StartFade(GameManager.instance.audioMixer, "Ambience", 1, ambienceLevelInside));
    }

    public void CultistOpenDoor()
    {
        // Only during the Seq5 haunting and only while closed, so repeated calls do not run
        // OpenDoor again.
        if (seq5JumpscareHaunting && !isDoorOpen)
        {
            OpenDoor();
        }
    }

    public void OpenMicrowave()
    {
        microwaveDoor.transform.DOLocalRotate(new Vector3(-90, 90, 0), 0.5f, RotateMode.Fast);
        microwaveDoorOpen = true;
        microwaveOpenAS.Play();
        // During a Seq7 power cut the door still moves and sounds; the early return only keeps the
        // interior light off.
        if (seq == Seq.Seq7 && seq7PowerOut)
        {
            return;
        }
        microwaveLight.SetActive(true);
    }

    public void CloseMicrowave()
    {
        // microwaveDoorOpen is cleared now but the light is handled 0.5 s later, when the rotation
        // completes.
        microwaveDoor.transform.DOLocalRotate(new Vector3(-90, 0, 0), 0.5f, RotateMode.Fast).OnComplete(CloseMicrowaveLight);
        microwaveDoorOpen = false;
        microwaveCloseAS.Play();
    }

    public void CloseMicrowaveLight()
    {
        // Re-checked because the player may reopen the door during the closing tween; then the
        // light stays on and cooking does not start.
        if (!microwaveDoorOpen)
        {
            microwaveLight.SetActive(false);
        }
        // Cooking starts only with the casserole inside, the microwave not already running, the
        // door shut and the casserole still cold, so closing the door on hot food does nothing.
        if (seq6CasseroleInsideMicrowave && !microwaveDoorOpen && !seq6MicrowaveOn && casserole.isCold)
        {
            StartCoroutine(StartMicrowave());
        }
    }

    public void OpenFridge()
    {
        fridgeDoor.transform.DOLocalRotate(new Vector3(0, -90, 0), 0.5f, RotateMode.Fast);
        fridgeDoorOpen = true;
        // Unlike the microwave, the power-cut return here also skips the opening sound and the
        // louder hum.
        if (seq == Seq.Seq7 && seq7PowerOut)
        {
            return;
        }
        fridgeLight.SetActive(true);
        fridgeOpenAS.Play();
        // The fridge hum is 1 while the door is open; CloseFridge lowers it to 0.5 on every close,
        // power cut or not.
        fridgeRunningAS.volume = 1f;
    }

    public void CloseFridge()
    {
        fridgeDoor.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f, RotateMode.Fast).OnComplete(CloseFridgeLight);
        fridgeDoorOpen = false;
        fridgeCloseAS.Play();
        fridgeRunningAS.volume = 0.5f;
    }

    public void CloseFridgeLight()
    {
        // Same reopen guard as the microwave: a reopen during the closing tween keeps the light
        // on.
        if (!fridgeDoorOpen)
        {
            fridgeLight.SetActive(false);
        }
    }

    public void OpenOven()
    {
        // While the oven is locked the door does not move at all; OvenLockedSubs runs instead.
        if (!seq4OvenLocked)
        {
            ovenDoor.transform.DOLocalRotate(new Vector3(90, 0, 0), 0.5f, RotateMode.Fast);
            ovenDoorOpen = true;
            ovenOpenAS.Play();
            // This power-cut return comes before the light and the subtitle, so seq4FoodJustCooked
            // stays set and the subtitle can still show on a later opening.
            if (seq == Seq.Seq7 && seq7PowerOut)
            {
                return;
            }
            ovenLight.SetActive(true);
            // The flag is cleared after showing, so the subtitle appears once per cooking.
            if (seq4FoodJustCooked)
            {
                GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "SmellsGood"), 5);
                seq4FoodJustCooked = false;
            }
        }
        else
        {
            StartCoroutine(OvenLockedSubs());
        }

    }

    public void CloseOven()
    {
        // With the casserole inside, closing locks the oven and starts CookingTimer at once; the
        // glow and running sound come from TurnOnOven only when the 0.5 s rotation ends.
        if (seq4CasseroleInsideStove)
        {
            seq4OvenLocked = true;
            ovenDoor.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f, RotateMode.Fast).OnComplete(TurnOnOven);
            StartCoroutine(CookingTimer());
        }
        else
        {
            // Without the casserole, only the light is switched off after the rotation, subject to
            // the reopen check.
            ovenDoor.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f, RotateMode.Fast).OnComplete(CloseOvenLight);
        }
        ovenDoorOpen = false;
        ovenCloseAS.Play();
    }

    public void CloseOvenLight()
    {
        if (!ovenDoorOpen)
        {
            ovenLight.SetActive(false);
        }
    }

    public void TurnOnOven()
    {
        // Enabling the "_EMISSION" keyword on the oven material turns on its emissive glow; the
        // same approach lights the lamp, radio screen and radio light elsewhere in this file.
        ovenMaterial.EnableKeyword("_EMISSION");
        ovenRunningAS.Play();
        ovenRunningAS.volume = 0;
        // As with the other loops, the running sound starts at zero volume and fades in.
        StartCoroutine(FadeAudioSource.StartFade(ovenRunningAS, 1f, 1, 0f));
    }

    public void PlayerInside()
    {
        // The Seq1 intro runs on the first entry only. The bag warning shows at once if the bag is
        // not in hand, while FirstTimeSubs starts its own subtitles after a 1 s delay.
        if (insideFirstTime && seq == Seq.Seq1)
        {
            insideFirstTime = false;
            StartCoroutine(FirstTimeSubs());
            if (!GameManager.instance.itemPickUp.inHandBag)
            {
                GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "BagOutside"));
            }
        }
        isPlayerInside = true;
        wasOutside = false;
        state = State.Inside;
        // Inside, the sun blinds lose the "Clickable" tag and the light switch gains it.
        // PlayerOutside reverses both, so only the group for the current side can be clicked.
        foreach (var blind in towerSunBlinds)
        {
            blind.gameObject.tag = "Untagged";
        }
        lightSwitchCollider.tag = "Clickable";

        if (GameManager.instance.itemPickUp.inHandAnemometer)
        {
            // A spinning anemometer is stopped on entering. StopCoroutines runs first so the stop
            // does not overlap a start coroutine that is still running.
            if (!GameManager.instance.itemPickUp.anemometer.isStopped)
            {
                GameManager.instance.itemPickUp.anemometer.StopCoroutines();
                StartCoroutine(GameManager.instance.itemPickUp.anemometer.StopMoving());
            }
        }
        StartCoroutine(FadeAudioSource.StartFade(windTowerAS, windTransitionTime, windInsideVolume, 0f));
        // On the first Seq3 entry the opening radio call begins. On a later entry, with
        // seq3CheckSmoke set by the Campers branch of StartRadio, the smoke counts as seen and the
        // second standing call begins. The else-if keeps both from firing on one entry.
        if (seq == Seq.Seq3 && seq3InsideFirstTime)
        {
            seq3InsideFirstTime = false;
            StartCoroutine(TriggerSeq3Convo());
        }
        else if (seq == Seq.Seq3 && seq3CheckSmoke)
        {
            seq3CheckSmoke = false;
            seq3SawSmoke = true;
            StartCoroutine(TriggerSeq3Stand2Convo());
        }
        // Seq4's first entry shows a report prompt; the extra arguments are passed to
        // ShowSubAndClose as given.
        if (seq == Seq.Seq4 && seq4InsideFirstTime)
        {
            seq4InsideFirstTime = false;
            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "ConnorReportCampsite"), 5, 2);
        }
        // The Radio group is at 0 inside and at -5 while outside.
        GameManager.instance.audioMixer.SetFloat("Radio", 0f);
    }

    public void PlayerOutside()
    {
        isPlayerInside = false;
        // wasOutside lets ExitRadio return a standing conversation to OutsideUpstairs instead of
        // Inside.
        wasOutside = true;
        state = State.OutsideUpstairs;
        foreach (var blind in towerSunBlinds)
        {
            blind.gameObject.tag = "Clickable";
        }
        lightSwitchCollider.tag = "Untagged";

        if (GameManager.instance.itemPickUp.inHandAnemometer)
        {
            // The mirror of PlayerInside: a stopped anemometer in hand starts spinning again once
            // outside.
            if (GameManager.instance.itemPickUp.anemometer.isStopped)
            {
                GameManager.instance.itemPickUp.anemometer.StopCoroutines();
                StartCoroutine(GameManager.instance.itemPickUp.anemometer.StartMoving());
            }
        }
        StartCoroutine(FadeAudioSource.StartFade(windTowerAS, windTransitionTime, windOutsideVolume, 0f));
        GameManager.instance.audioMixer.SetFloat("Radio", -5f);

        // In Seq2, after `peed`, badGuy appears when the player steps out; PlayerDownstairs hides
        // it again in Seq2.
        if (seq == Seq.Seq2 && peed)
        {
            badGuy.gameObject.SetActive(true);
        }
        else if (seq == Seq.Seq5 && !seq5CultistGone)
        {
            // In Seq5 while the cultist is present, the low drone plays only on the first exit. If
            // the cultist is waiting and on screen, stepping out triggers HuntTriggeredNear.
            // Clearing seq5CultistWaiting keeps that to a single trigger.
            if (!seq5LowDeepPlayed)
            {
                seq5LowDeepPlayed = true;
                lowDeepAS.Play();
            }
            if (seq5CultistWaiting && seq5cultistOnScreen)
            {
                seq5CultistWaiting = false;
                HuntTriggeredNear();
            }
        }
        // The Seq2 first-exit subtitles run once, guarded by seq2OutsideFirstTime.
        if (seq == Seq.Seq2 && seq2OutsideFirstTime)
        {
            Debug.Log("SEQ2 subs");
            seq2OutsideFirstTime = false;
            StartCoroutine(Seq2FirstTimeSubs());
        }
    }

    public void PlayerDownstairs()
    {
        // The prompts below are not one-time. The Seq3 spray hint shows on each descent after
        // CheckCampers until spray is in hand. The Seq8 hint shows on each descent until the flash
        // has gone off.
        state = State.OutsideDownstairs;
        if (seq == Seq.Seq2)
        {
            badGuy.gameObject.SetActive(false);
        }
        else if (seq == Seq.Seq3 && seq3CheckCampersDone && !GameManager.instance.itemPickUp.inHandSpray)
        {
            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "BearSpray"));
        }
        else if (seq == Seq.Seq8 && !seq8FlashWentOff)
        {
            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq8CheckCampsite"));
        }
    }

    /// <summary>
    /// Must run through StartCoroutine. It switches the indicator from red to green, powers the
    /// lamp, radio screen and shed light, turns the shed switch, then waits 0.5 s so the start
    /// sound leads the running loop.
    /// </summary>
    public IEnumerator StartGenerator()
    {
        isGeneratorOn = true;
        redLight.SetActive(false);
        greenLight.SetActive(true);
        lamp.SetActive(true);
        lampMaterial.EnableKeyword("_EMISSION");
        radioScreenMaterial.EnableKeyword("_EMISSION");
        shedLight.SetActive(true);
        shedLightMaterial.EnableKeyword("_EMISSION");
        lightSwitchShed.transform.DOLocalRotate(new Vector3(0, 6.825f, 0), 0.3f, RotateMode.Fast);
        isShedLightOn = true;

        generatorTurnOnAS.Play();
        yield return new WaitForSeconds(0.5f);
        generatorRunningAS.Play();
    }

    public void ConversationConnor()
    {
        StartCoroutine(RadioStartAfterComputer());
    }

    public void ConversationConnorFinal()
    {
        // The report call starts only once the fire is lit; otherwise this does nothing.
        if (fireLit)
        {
            StartCoroutine(ReportDoneRadio());
        }
    }

    /// <summary>
    /// Each wait equals the number passed to the ShowSubAndClose call before it, so the second
    /// subtitle follows after that span; the first is held back 1 s after entering.
    /// </summary>
    public IEnumerator FirstTimeSubs()
    {
        yield return new WaitForSeconds(1f);
        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq1Cabin"), 6);
        yield return new WaitForSeconds(6);
        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq1Home"), 6);
    }
    public IEnumerator Seq2FirstTimeSubs()
    {
        yield return new WaitForSeconds(1f);
        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq2FirstNight"), 7);
        yield return new WaitForSeconds(7);
        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq2LeftAlone"), 6);
    }

    /// <summary>
    /// Same pacing as FirstTimeSubs, without the opening delay.
    /// </summary>
    public IEnumerator OsborneSubs()
    {
        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Osborne1"), 7);
        yield return new WaitForSeconds(7);
        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Osborne2"), 5);
    }

    /// <summary>
    /// The shared pattern for standing radio calls. It closes the phone and sets OnRadioStanding,
    /// which sends ExitRadio down its branch that re-enables first-person control. It then starts
    /// the Yarn node, marks the conversation, shows the cursor, clears the controls hint and
    /// freezes the first-person controller. turnBeepAfterDialogue makes ExitRadio start the radio
    /// light blinking once the talk ends.
    /// </summary>
    public void StandUpConvo()
    {
        GameManager.instance.phone.ClosePhone();
        state = State.OnRadioStanding;
        GameManager.instance.uIManager.StartDialogue("Stove");
        GameManager.instance.isConversing = true;
        GameManager.instance.ShowCursor();
        GameManager.instance.uIManager.controlsText.text = "";
        GameManager.instance.firstPersonController.enabled = false;
        turnBeepAfterDialogue = true;
        TurnOnRadioLight();

    }

    /// <summary>
    /// Same as StandUpConvo but without turnBeepAfterDialogue, so the light does not blink
    /// afterwards.
    /// </summary>
    public void StandUpConvo2()
    {
        GameManager.instance.phone.ClosePhone();
        state = State.OnRadioStanding;
        GameManager.instance.uIManager.StartDialogue("Smoke");
        GameManager.instance.isConversing = true;
        GameManager.instance.ShowCursor();
        GameManager.instance.uIManager.controlsText.text = "";
        GameManager.instance.firstPersonController.enabled = false;
        TurnOnRadioLight();
    }

    public IEnumerator StartBedConvo()
    {
        // isConversing is set before BedConvo runs, and BedConvo sets it again; the short wait
        // only ends the coroutine.
        GameManager.instance.isConversing = true;
        BedConvo();
        yield return new WaitForSeconds(0.1f);
    }

    public void BedConvo()
    {
        GameManager.instance.phone.ClosePhone();
        // In bed the bed camera's look and zoom are frozen instead of the first-person controller.
        // OnRadioBed makes ExitRadio re-enable them and return to InBed.
        bedMovingCam.enabled = false;
        bedFovZoom.enabled = false;
        state = State.OnRadioBed;
        GameManager.instance.uIManager.StartDialogue("Unintellegible");
        GameManager.instance.isConversing = true;
        GameManager.instance.ShowCursor();
        GameManager.instance.uIManager.controlsText.text = "";
        TurnOnRadioLight();
    }

    public void Seq3StartConvo()
    {
        GameManager.instance.phone.ClosePhone();
        state = State.OnRadioStanding;
        GameManager.instance.uIManager.StartDialogue("Seq3Start");
        GameManager.instance.isConversing = true;
        GameManager.instance.ShowCursor();
        GameManager.instance.uIManager.controlsText.text = "";
        GameManager.instance.firstPersonController.enabled = false;
        turnBeepAfterDialogue = true;
        TurnOnRadioLight();
        // seq3StandUp1Done is what lets the next Seq3 StartRadio reach the Campers node.
        seq3StandUp1Done = true;
    }

    public IEnumerator TriggerSeq3Stand2Convo()
    {
        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "SmokeCampfire"));
        yield return new WaitForSeconds(2);
        bool waitTillInside = true;
        // Polls once per frame until state is Inside; unlike the other wait loops here, it does
        // not wait for a UI transition to finish.
        while (waitTillInside)
        {
            if (state == State.Inside && state != State.OnChair && state != State.InComputer)
            {
                waitTillInside = false;
            }
            yield return null;
        }
        Seq3Stand2Convo();
    }

    public void Seq3Stand2Convo()
{
    GameManager.instance.phone.ClosePhone();
    state = State.OnRadioStanding;
    GameManager.instance.uIManager.StartDialogue("Confirm");
    GameManager.instance.isConversing = true;
    GameManager.instance.ShowCursor();
    GameManager.instance.uIManager.controlsText.text = "";
    GameManager.instance.firstPersonController.enabled = false;
    turnBeepAfterDialogue = true;
    TurnOnRadioLight();
    // seq3StandUp2Done opens the CheckCampers branch of StartRadio, and seq3CheckSmoke is cleared
    // so PlayerInside cannot queue this call again.
    seq3StandUp2Done = true;
    seq3CheckSmoke = false;
}

public void Seq3WrongTrailSub()
{
    GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq3WrongTrail"));
}

public IEnumerator TriggerSeq4StandConvo()
{
    // Waits 12 s, then polls each frame until the player is Inside with no UI transition, before
    // the standing call.
    yield return new WaitForSeconds(12);
    bool waitTillInside = true;
    while (waitTillInside)
    {
        if (state == State.Inside && state != State.OnChair && state != State.InComputer && !GameManager.instance.uIManager.inTransition)
        {
            waitTillInside = false;
        }
        yield return null;
    }
    Seq4StandConvo();
}

public IEnumerator Seq4StopWhistlePlayFootsteps()
{
    // The whistle cuts off at once and the footsteps play for 8 s before a 3 s fade handled by
    // FadeAudioSource.FadeToZeroAndReset.
    whistleShackAS.Stop();
    behindShackFootsteps.Play();
    yield return new WaitForSeconds(8);
    StartCoroutine(FadeAudioSource.FadeToZeroAndReset(behindShackFootsteps, 3, 0f));
}

public void Seq4StandConvo()
{
    GameManager.instance.phone.ClosePhone();
    state = State.OnRadioStanding;
    GameManager.instance.uIManager.StartDialogue("Seq4StandUp");
    GameManager.instance.isConversing = true;
    GameManager.instance.ShowCursor();
    GameManager.instance.uIManager.controlsText.text = "";
    GameManager.instance.firstPersonController.enabled = false;
    turnBeepAfterDialogue = true;
    TurnOnRadioLight();
    // seq4StandUpDone lets the following Seq4 StartRadio reach its final report node.
    seq4StandUpDone = true;
}


    private void StartRadio()
    {
        // Returns at once if any conversation is running, so a second click cannot start a second
        // dialogue.
        if (GameManager.instance.isConversing)
        {
            return;
        }
        radioVoiceOver.radioVOAS.gameObject.SetActive(true);
        // These freeze the chair camera; ExitRadio re-enables them when state is OnRadio.
        movingCam.enabled = false;
        fovZoom.enabled = false;
        GameManager.instance.uIManager.controlsText.text = "";
        GameManager.instance.ShowCursor();
        GameManager.instance.isConversing = true;
        // Seq1 branches only after the first radio call; before it, Seq1 falls through every
        // else-if to the final "Nothing".
        if (firstRadioConversationDone && seq == Seq.Seq1)
        {
            // After the stove call and before the fire is lit, this branch unlocks firewood. It
            // enables wood pickup and the storage collider, hides the trigger and the upstairs
            // blocker, and firewoodConvoOnce limits it to one call.
            if (stoveConvoDone && !fireLit && !firewoodConvoOnce) //seq1 get firewood
            {
                firewoodConvoOnce = true;
                canPickUpWood = true;
                woodStorage.GetComponent<BoxCollider>().enabled = true;
                subTriggerConnorOnRadio.SetActive(false);
                seq1UpstairsBlocker.SetActive(false); //seq1Upstairs
                GameManager.instance.uIManager.StartDialogue("Firewood");
            }
            else if (askAboutReport)
            {
                // askAboutReport is consumed here; reportDone picks the node, and both nodes
                // switch otherTower to its off material.
                askAboutReport = false;
                if (reportDone)
                {
                    GameManager.instance.uIManager.StartDialogue("ReportDone");
                    otherTower.material = otherTowerOff;
                }
                else
                {
                    GameManager.instance.uIManager.StartDialogue("Report");
                    otherTower.material = otherTowerOff;
                }

            }
            else if (repeatStoveConvo)
            {
                GameManager.instance.uIManager.StartDialogue("Stove");
            }
            else
            {
                GameManager.instance.uIManager.StartDialogue("Nothing");
            }

        }
        else if (seq == Seq.Seq2)
        {
            if (triggerConnerCheckConvo)
            {
                triggerConnerCheckConvo = false;
                GameManager.instance.uIManager.StartDialogue("ConnorCheck");
            }
            else
            {
                GameManager.instance.uIManager.StartDialogue("Nothing");
            }
        }
        else if (seq == Seq.Seq3)
        {
            // The Seq3 chain runs in a fixed order. Campers comes after the first standing call,
            // sets seq3CheckSmoke and shows the smoke. A later entry inside triggers the second
            // standing call, after which CheckCampers enables the trail trigger. Each done flag
            // stops a repeat.
            if (seq3StandUp1Done && !seq3CampersDone) //seq3Stand1
            {
                seq3CampersDone = true;
                seq3CheckSmoke = true;
                GameManager.instance.uIManager.StartDialogue("Campers");
                smoke.SetActive(true);
            }
            else if (seq3StandUp2Done && !seq3CheckCampersDone) //seq3Stand2
            {
                seq3CheckCampersDone = true;
                GameManager.instance.uIManager.StartDialogue("CheckCampers");
                laceyTrailTrigger.SetActive(true);
            }
            else
            {
                GameManager.instance.uIManager.StartDialogue("Nothing");
            }
        }
        else if (seq == Seq.Seq4)
        {
            // The first Seq4 call plays Seq4Start. After the standing call, one final node plays
            // once, chosen by seq4ReportDone.
            if (!seq4ConvoDone)
            {
                seq4ConvoDone = true;
                GameManager.instance.uIManager.StartDialogue("Seq4Start");
            }
            else if (seq4StandUpDone && !seq4Convo2Done) //seq4Stand1
            {
                otherTower.material = otherTowerOff;
                seq4Convo2Done = true;
                if (seq4ReportDone)
                {
                    GameManager.instance.uIManager.StartDialogue("Seq4LastReportDone");
                }
                else
                {
                    GameManager.instance.uIManager.StartDialogue("Seq4Last");
                }
            }
            else
            {
                GameManager.instance.uIManager.StartDialogue("Nothing");
            }
        }
        else if (seq == Seq.Seq5)
        {
            // Seq5's call opens only after the cultist is gone and the skull has been seen, and
            // only once.
            if (!seq5ConvoDone && seq5CultistGone && seq5SkullSeen)
            {
                seq5ConvoDone = true;
                GameManager.instance.uIManager.StartDialogue("Seq5Start");
            }
            else
            {
                GameManager.instance.uIManager.StartDialogue("Nothing");
            }
        }
        else if (seq == Seq.Seq6)
        {
            // Seq6 plays Hiker1 once after its standing call. Hiker2 plays each time
            // seq6HaveToTriggerAnxious is set, consuming it, and the third node plays once after
            // seq6ConnorStandUpDone.
            if (!seq6Convo1Done && seq6StandUpDone)
            {
                seq6Convo1Done = true;
                GameManager.instance.uIManager.StartDialogue("Hiker1");
            }
            else if (seq6Convo1Done && seq6HaveToTriggerAnxious)
            {
                seq6HaveToTriggerAnxious = false;
                GameManager.instance.uIManager.StartDialogue("Hiker2");
            }
            else if(seq6ConnorStandUpDone && !seq6ConnorConvoDone)
            {
                seq6ConnorConvoDone = true;
                GameManager.instance.uIManager.StartDialogue("Seq6Connor");
            }
            else
            {
                GameManager.instance.uIManager.StartDialogue("Nothing");
            }
        }
        else if (seq == Seq.Seq7)
        {
            // Nothing here sets seq7UpdateDone, so Seq7AskAgain repeats on every call until it is
            // set.
            if (!seq7UpdateDone)
            {
                GameManager.instance.uIManager.StartDialogue("Seq7AskAgain");
            }
            else
            {
                GameManager.instance.uIManager.StartDialogue("Nothing");
            }
        }
        else if (seq == Seq.Seq8)
        {
            // The first Seq8 call plays the sit-down node once and activates the stand-up trigger;
            // after that the loop node repeats until seq8ConnorConvo2Done is set.
            if (!seq8ConnorConvo1Done)
            {
                seq8ConnorConvo1Done = true;
                seq8TriggerConnorStandUp.SetActive(true);
                GameManager.instance.uIManager.StartDialogue("Seq8SitDown");
            }
            else if (!seq8ConnorConvo2Done)
            {
                GameManager.instance.uIManager.StartDialogue("Seq8SitDownLoop");
            }
            else
            {
                GameManager.instance.uIManager.StartDialogue("Nothing");
            }
        }
        else
        {
            GameManager.instance.uIManager.StartDialogue("Nothing");
        }
        // Whatever node was chosen, blinking stops and the light stays on steadily for the call.
        RadioLightStopBlinking();
        TurnOnRadioLight();
    }

    /// <summary>
    /// Yarn scripts call this as the ExitRadio command to end a call. Control is restored by the
    /// state the call began in: the chair for OnRadio, the bed for OnRadioBed, and otherwise
    /// first-person control at Inside or OutsideUpstairs depending on wasOutside.
    /// </summary>
    [YarnCommand("ExitRadio")]
    public void ExitRadio()
    {
        // Clearing the clip and deactivating the voice-over object silences any line still
        // playing.
        radioVoiceOver.radioVOAS.clip = null;
        radioVoiceOver.radioVOAS.gameObject.SetActive(false);
        if (state == State.OnRadio)
        {
            state = State.OnChair;
            movingCam.enabled = true;
            fovZoom.enabled = true;
        }
        else if (state == State.OnRadioBed)
        {
            state = State.InBed;
            bedMovingCam.enabled = true;
            bedFovZoom.enabled = true;
        }
        else
        {
            state = State.Inside;
            GameManager.instance.firstPersonController.enabled = true;
            if (wasOutside)
            {
                state = State.OutsideUpstairs;
            }
        }
        GameManager.instance.HideCursor();
        GameManager.instance.isConversing = false;
        GameManager.instance.uIManager.EndDialogue();
        TurnOffRadioLight();
        StartCoroutine(StopStaticNextFrame());
        // Holding any of these items starts FovReturn, which lets the camera zoom back.
        if (GameManager.instance.itemPickUp.inHandCompass || GameManager.instance.itemPickUp.inHandMatchbox || GameManager.instance.itemPickUp.inHandBinoculars || GameManager.instance.itemPickUp.inHandMug || GameManager.instance.itemPickUp.inHandAnemometer)
        {
            StartCoroutine(FovReturn());
        }
        if (state == State.InBed)
        {
            // Back in bed the controls hint is set to the get-up prompt, and in Seq2 the ambient
            // piano starts.
            GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "GetUp");
            if (seq == Seq.Seq2)
            {
                GameManager.instance.ambiencePianoAudioSource.Play();
            }
        }
        // Follow-up coroutines run once per sequence after its main call: Seq4 texts or Seq5
        // subtitles, each guarded by its done flag.
        if (seq == Seq.Seq4 && !seq4TextsDone && seq4ConvoDone)
        {
            seq4TextsDone = true;
            StartCoroutine(TriggerSeq4Texts());
        }
        else if (seq == Seq.Seq5 && !seq5SubsAfterConvoDone && seq5ConvoDone)
        {
            seq5SubsAfterConvoDone = true;
            StartCoroutine(TriggerSeq5Subs());
        }
        // After the first Seq1 call, the delayed stove call is scheduled.
        if (seq == Seq.Seq1 && seq1AfterConvo1)
        {
            seq1AfterConvo1 = false;
            StartCoroutine(TriggerStoveConvoLater());
        }
        // Set by the standing calls and consumed here, so blinking starts once per such call.
        if (turnBeepAfterDialogue)
        {
            turnBeepAfterDialogue = false;
            RadioLightStartBlinking();
        }
    }

    IEnumerator FovReturn()
    {
        // Polls each frame until the field of view is at least 60, then turns canZoomIn off again;
        // while it stays below 60, zoom stays enabled and the loop keeps waiting.
        GameManager.instance.firstPersonController.canZoomIn = true;
        while (GameManager.instance.fpCamera.fieldOfView < 60)
        {
            yield return null;
        }
        GameManager.instance.firstPersonController.canZoomIn = false;
    }

    IEnumerator StopStaticNextFrame()
    {
        // StopStatic runs only after WaitForEndOfFrame, not within the ExitRadio call itself.
        yield return new WaitForEndOfFrame();
        StopStatic();
    }

    /// <summary>
    /// Yarn scripts can trigger the two radio effect sounds by these command names.
    /// </summary>
    [YarnCommand("PlaySFX1")]
    public void PlaySFX1()
    {
        radioAS1.Play();
    }

    [YarnCommand("PlaySFX2")]
    public void PlaySFX2()
    {
        radioAS2.Play();
    }

    [YarnCommand("PlayStatic")]
    public void PlayStatic()
    {
        radioStaticAS.Play();
        Debug.Log("playing static");
    }

    [YarnCommand("StopStatic")]
    public void StopStatic()
    {
        radioStaticAS.Stop();
        Debug.Log("Stop static");
    }

    /// <summary>
    /// Plays the same static as PlayStatic; only the log text differs.
    /// </summary>
    [YarnCommand("TestStatic")]
    public void TestStatic()
    {
        radioStaticAS.Play();
        Debug.Log("Test static");
    }

    /// <summary>
    /// Lets a Yarn script start the radio light blinking mid-dialogue.
    /// </summary>
    [YarnCommand("Blink")]
    public void Blink()
    {
        RadioLightStartBlinking();
    }

    /// <summary>
    /// Unlike StopUnintellegible, this carries no YarnCommand attribute, so scripts can stop the
    /// sound but not start it.
    /// </summary>
    public void PlayUnintellegible()
    {
        radioUnintellegibleAS.Play();
    }

    [YarnCommand("StopUnintellegible")]
    public void StopUnintellegible()
    {
        radioUnintellegibleAS.Stop();
    }

    public IEnumerator TriggerStoveConvo()
    {
        yield return new WaitForSeconds(1);
        bool waitTillInside = true;
        while (waitTillInside)
        {
            // Same wait as the other triggers: the player must be Inside and no UI transition may
            // be running. StandUpConvo then runs with no further check.
            if (state == State.Inside && state != State.OnChair && state != State.InComputer && !GameManager.instance.uIManager.inTransition)
            {
                waitTillInside = false;
            }
            yield return null;
        }
        StandUpConvo();
    }

    public IEnumerator TriggerStoveConvoLater()
    {
        Debug.Log("TriggerStoveConvoLater");
        // Waits 30 s, then for the player to be Inside. Progress can change in that time, so
        // toTriggerStoveConvo, Seq1 and !stoveConvoDone are re-checked before calling.
        yield return new WaitForSeconds(30);
        bool waitTillInside = true;
        while (waitTillInside)
        {
            if (state == State.Inside && state != State.OnChair && state != State.InComputer && !GameManager.instance.uIManager.inTransition)
            {
                waitTillInside = false;
            }
            yield return null;
        }
        if (toTriggerStoveConvo && seq == Seq.Seq1 && !stoveConvoDone)
        {
            toTriggerStoveConvo = false;
            // Setting stoveConvoDone stops a repeat and opens the Firewood branch of StartRadio.
            stoveConvoDone = true;
            StandUpConvo();
        }
    }

    public IEnumerator TriggerSeq3Convo()
    {
        // Same 1 s delay and Inside wait as TriggerStoveConvo, ending in the Seq3 opening call.
        yield return new WaitForSeconds(1);
        bool waitTillInside = true;
        while (waitTillInside)
        {
            if (state == State.Inside && state != State.OnChair && state != State.InComputer && !GameManager.instance.uIManager.inTransition)
            {
                waitTillInside = false;
            }
            yield return null;
        }
        Seq3StartConvo();
    }

    public IEnumerator ShowPeeSub()
    {
        yield return new WaitForSeconds(4f);
        bool waitTillNotConvo = true;
        // Waits 4 s and then until no conversation is running, so the subtitle never overlaps a
        // dialogue.
        while (waitTillNotConvo)
        {
            if (!GameManager.instance.isConversing)
            {
                waitTillNotConvo = false;
            }
            yield return null;
        }
        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "pee"));
    }

    public IEnumerator TriggerSeq4Texts()
    {
        yield return new WaitForSeconds(12);
        bool waitTillInside = true;
        while (waitTillInside)
        {
            if (state == State.Inside && state != State.OnChair && state != State.InComputer && !GameManager.instance.uIManager.inTransition)
            {
                waitTillInside = false;
            }
            yield return null;
        }
        // Once the player is Inside, a notification is created with the arguments shown, and the
        // controls hint tells the player how to read it.
        GameManager.instance.uIManager.notifSystem.CreateNotif(0, null);
        GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "EscToRead");
    }

    public void TurnOnRadioLight()
    {
        // Also activates the voice-over object, so the radio can play lines whenever the light is
        // on; radioLightOn records the light's state.
        radioVoiceOver.radioVOAS.gameObject.SetActive(true);
        radioLight.SetActive(true);
        radioLightMaterial.EnableKeyword("_EMISSION");
        radioLightOn = true;
    }
}
