/*
 * Runs the timed story beats of the watchtower as coroutines and declares the enums for player
 * state, sequence stage and lettered area. These beats cover two hand-offs from the computer to
 * scripted radio dialogue, a look-triggered cultist walk, parkRanger activation with repeating
 * door knocks, a flickering power cut, and the cultist confrontation and chase. Each coroutine
 * sets story flags and the state field, and toggles switches held by GameManager for the UI,
 * cursor, camera and controller, so it depends on those references being set.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using Yarn.Unity;

public partial class WatchTowerManager : MonoBehaviour
{
    /// <summary>
    /// After five seconds, closes the zombie game window (leaving full screen first when it is
    /// active) and leaves the computer. A frame later it moves the player to the radio, starts the
    /// "Radiostart" dialogue with the cursor shown, arms both stove-conversation flags and allows
    /// getting up.
    /// </summary>
    IEnumerator RadioStartAfterComputer()
    {
        yield return new WaitForSeconds(5);

        seq1UpstairsBlocker.SetActive(true);
        if (GameManager.instance.uIManager.computerManager.zombieFullScreen)
        {
            MinigameManager.instance.ExitFullScreen();
            GameManager.instance.uIManager.computerManager.CloseZombieGameWindow();
        }
        else
        {
            GameManager.instance.uIManager.computerManager.CloseZombieGameWindow();
        }
        GameManager.instance.uIManager.computerManager.ExitComputer();

        GameManager.instance.uIManager.computerManager.computerBackgroundAS.Stop();

        // The assignments below run after ExitComputer, so where they touch the same switches,
        // these values are the ones that stay.
        yield return new WaitForEndOfFrame();
        
        firstRadioConversationDone = true;
        state = State.OnRadio;

        GameManager.instance.onComputer = false;
        GameManager.instance.uIManager.computerUI.gameObject.SetActive(false);
        GameManager.instance.uIManager.crosshairParent.SetActive(true);
        GameManager.instance.watchTowerManager.movingCam.enabled = true;
        movingCam.enabled = false;
        fovZoom.enabled = false;
        GameManager.instance.uIManager.controlsText.text = "";
        GameManager.instance.ShowCursor();
        GameManager.instance.isConversing = true;
        GameManager.instance.uIManager.StartDialogue("Radiostart");
        toTriggerStoveConvo = true;
        repeatStoveConvo = true;
        TurnOnRadioLight();
        GameManager.instance.uIManager.computerManager.canGetup = true;
        seq1AfterConvo1 = true;
    }

    /// <summary>
    /// Does the same hand-off as RadioStartAfterComputer, but after three seconds and opening
    /// "ReportDone2". It leaves the upstairs blocker, the computer background audio, the stove
    /// flags and seq1AfterConvo1 unchanged.
    /// </summary>
    IEnumerator ReportDoneRadio()
    {
        yield return new WaitForSeconds(3);

        if (GameManager.instance.uIManager.computerManager.zombieFullScreen)
        {
            MinigameManager.instance.ExitFullScreen();
            GameManager.instance.uIManager.computerManager.CloseZombieGameWindow();
        }
        else
        {
            GameManager.instance.uIManager.computerManager.CloseZombieGameWindow();
        }

        GameManager.instance.uIManager.computerManager.ExitComputer();

        yield return new WaitForEndOfFrame();

        firstRadioConversationDone = true;
        state = State.OnRadio;

        GameManager.instance.onComputer = false;
        GameManager.instance.uIManager.computerUI.gameObject.SetActive(false);
        GameManager.instance.uIManager.crosshairParent.SetActive(true);
        GameManager.instance.watchTowerManager.movingCam.enabled = true;
        movingCam.enabled = false;
        fovZoom.enabled = false;
        GameManager.instance.uIManager.controlsText.text = "";
        GameManager.instance.uIManager.computerManager.canGetup = true;
        GameManager.instance.ShowCursor();
        GameManager.instance.isConversing = true;
        GameManager.instance.uIManager.StartDialogue("ReportDone2");
        TurnOnRadioLight();
    }

    /// <summary>
    /// Polls once per frame until the cultist is walking, then plays a delayed scare cue.
    /// </summary>
    IEnumerator WaitForCultistWalking()
    {
        var done = false;
        while (!done)
        {
            // If the flag is already true, the walk is not started again. Otherwise a local yaw
            // strictly between 0 and 70 degrees starts it: 45 triggers it, while exactly 0 or 70
            // does not.
            if(seq5CultistWalking)
            {
                done = true;
            }
            else if (GameManager.instance.firstPersonController.transform.localEulerAngles.y > 0 && GameManager.instance.firstPersonController.transform.localEulerAngles.y < 70)
            {
                GameManager.instance.watchTowerManager.cultist.StartWalking();
                done = true;
                seq5CultistWalking = true;
            }
            yield return null;
        }

        // The violin plays 1.5 s later only while isDoorOpen is false; the subtitle shows half a
        // second after that in either case.
        yield return new WaitForSeconds(1.5f);

        if(!isDoorOpen)
        {
            scaryViolinAS.Play();
        }

        yield return new WaitForSeconds(.5f);

        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq5VeryStrange"));
    }

    /// <summary>
    /// Shows parkRanger, then one second later ends the dialogue, stops the listed ambience and
    /// music sources and drives the mixer's Ambience parameter to -80 dB, the mixer's floor.
    /// </summary>
    IEnumerator ParkRangerArrives()
    {
        parkRanger.gameObject.SetActive(true);

        yield return new WaitForSeconds(1);

        GameManager.instance.uIManager.EndDialogue();

        fireAS.Stop();
        generatorRunningAS.Stop();
        fridgeRunningAS.Stop();

        scaryViolinAS.Stop();
        spookySirenAS.Stop();
        mysteryBuilderAs.Stop();
        GameManager.instance.audioMixer.SetFloat("Ambience", -80f);

        // The player is put back on the chair before the knocking loop starts.
        ExitRadio();
        state = State.OnChair;
        StartCoroutine(KnockOnDoor());
        seq6BillyOutside = true;
    }

    /// <summary>
    /// Plays a random clip from knocks, which must not be empty, then waits 2 to 3.5 seconds. It
    /// starts a fresh copy of itself only if the door is still closed after that wait.
    /// </summary>
    IEnumerator KnockOnDoor()
    {
        knockAS.clip = knocks[Random.Range(0, knocks.Length)];
        knockAS.Play();

        yield return new WaitForSeconds(Random.Range(2, 3.5f));
        
        if(!isDoorOpen)
        {
            StartCoroutine(KnockOnDoor());
        }
    }

    /// <summary>
    /// Three seconds in, cuts every light and emissive material and powers down the computer. It
    /// returns the player to the chair with the cursor hidden and sets the generator to its off
    /// state with the red light on. Relative to the cut, the interior lights then flicker on at 0.5
    /// s, off at 1.0 s, on at 1.5 s and off for good at 2.1 s.
    /// </summary>
    IEnumerator PowerOutSequence()
    {
        yield return new WaitForSeconds(3);

        seq7PowerOut = true;

        middleLight.SetActive(false);
        tubeLight.SetActive(false);
        tubeLightMaterial.DisableKeyword("_EMISSION");
        // The switch box glows exactly while the interior lights are out; each flicker step sets
        // it opposite to them.
        lightSwitchBox.EnableKeyword("_EMISSION");
        lampMaterial2.SetFloat("_Brightness", 0);
        lamp.SetActive(false);
        lampMaterial.DisableKeyword("_EMISSION");
        bedSideLamp.DisableKeyword("_EMISSION");
        bedSideLampLight.SetActive(false);
        radioScreenMaterial.DisableKeyword("_EMISSION");

        GameManager.instance.uIManager.computerManager.PowerOut();

        GameManager.instance.audioMixer.SetFloat("Ambience", ambienceLevelInside);

        state = State.OnChair;
        GameManager.instance.onComputer = false;
        GameManager.instance.uIManager.computerUI.gameObject.SetActive(false);
        GameManager.instance.uIManager.crosshairParent.SetActive(true);
        GameManager.instance.watchTowerManager.movingCam.enabled = true;
        movingCam.enabled = true;
        fovZoom.enabled = true;
        isGeneratorOn = false;
        redLight.SetActive(true);
        greenLight.SetActive(false);
        generatorRunningAS.Stop();
        poweroutBeep.Play();
        generator.tag = "Clickable";
        shedLight.SetActive(false);
        shedLightMaterial.DisableKeyword("_EMISSION");

        // The outside lights, the shed light and the flood light are turned off only here, so they
        // stay dark through the flicker below.
        foreach (GameObject go in outsideLights)
        {
            go.SetActive(false);
        }

        floodLight.DisableKeyword("_EMISSION");

        GameManager.instance.HideCursor();

        yield return new WaitForSeconds(.5f);

        middleLight.SetActive(true);
        tubeLight.SetActive(true);
        tubeLightMaterial.EnableKeyword("_EMISSION");
        lightSwitchBox.DisableKeyword("_EMISSION");
        // Each flicker-on restores lampMaterial2 brightness to 3.23; each flicker-off sets it to
        // 0.
        lampMaterial2.SetFloat("_Brightness", 3.23f);
        lamp.SetActive(true);
        lampMaterial.EnableKeyword("_EMISSION");
        bedSideLamp.EnableKeyword("_EMISSION");
        bedSideLampLight.SetActive(true);

        yield return new WaitForSeconds(.5f);
        
        middleLight.SetActive(false);
        tubeLight.SetActive(false);
        tubeLightMaterial.DisableKeyword("_EMISSION");
        lightSwitchBox.EnableKeyword("_EMISSION");
        lampMaterial2.SetFloat("_Brightness", 0);
        lamp.SetActive(false);
        lampMaterial.DisableKeyword("_EMISSION");
        bedSideLamp.DisableKeyword("_EMISSION");
        bedSideLampLight.SetActive(false);

        yield return new WaitForSeconds(.5f);

        middleLight.SetActive(true);
        tubeLight.SetActive(true);
        tubeLightMaterial.EnableKeyword("_EMISSION");
        lightSwitchBox.DisableKeyword("_EMISSION");
        lampMaterial2.SetFloat("_Brightness", 3.23f);
        lamp.SetActive(true);
        lampMaterial.EnableKeyword("_EMISSION");
        bedSideLamp.EnableKeyword("_EMISSION");
        bedSideLampLight.SetActive(true);

        yield return new WaitForSeconds(.6f);

        middleLight.SetActive(false);
        tubeLight.SetActive(false);
        tubeLightMaterial.DisableKeyword("_EMISSION");
        lightSwitchBox.EnableKeyword("_EMISSION");
        lampMaterial2.SetFloat("_Brightness", 0);
        lamp.SetActive(false);
        lampMaterial.DisableKeyword("_EMISSION");
        bedSideLamp.DisableKeyword("_EMISSION");
        bedSideLampLight.SetActive(false);

    }

    /// <summary>
    /// Disables the downstairs collider, swaps the noticed and violin audio for pissedOffAS, and
    /// shows cultistSeq8. It then freezes the first-person controller for five seconds while
    /// seq8LookAtCultist is true, and afterwards marks the look as done.
    /// </summary>
    IEnumerator CultistNoticedSequence()
    {
        colliderDownstairs.SetActive(false);
        cultNoticed.Stop();
        scaryViolinAS.Stop();
        cultistSeq8.gameObject.SetActive(true);
        seq8LookAtCultist = true;
        GameManager.instance.firstPersonController.enabled = false;
        pissedOffAS.Play();

        yield return new WaitForSeconds(5);

        GameManager.instance.firstPersonController.enabled = true;
        seq8LookAtCultist = false;
        seq8LookAtCultistDone = true;
    }

    /// <summary>
    /// Does the same freeze-and-look for a caller-chosen duration in seconds, without setting
    /// seq8LookAtCultistDone.
    /// </summary>
    IEnumerator LookAtCultistFor(float duration)
    {
        seq8LookAtCultist = true;
        GameManager.instance.firstPersonController.enabled = false;

        yield return new WaitForSeconds(duration);

        seq8LookAtCultist = false;
        GameManager.instance.firstPersonController.enabled = true;
    }

    /// <summary>
    /// Makes the cultist keep facing the player for about one second, then starts the chase. This
    /// sets the chase flags, sends the cultist on its early move, starts the running audio and
    /// trigger, shows the sprint hint, starts fading Ambience and raises the player's sprint
    /// tuning.
    /// </summary>
    IEnumerator JumpscareChase()
    {
        seq8JumpscareChaseRealise = true;

        cultistSeq8.realizeAS.Play();

        cultistSeq8.LookAtPlayer();

        // The timer adds up deltaTime, so the loop ends on the first frame at or past 1 s, which
        // is about 60 frames at 60 fps.
        float timer = 0;

        while (timer < 1)
        {
            timer += Time.deltaTime;
            cultistSeq8.LookAtPlayer();
            yield return null;

        }
        seq8JumpscareChasing = true;
        cultistSeq8.isChase = true;

        cultistSeq8.GoToJ1Early();

        cultistSeq8.UpdateHeadRig(cultistSeq8.head, 0, 0.5f);
        cultistSeq8.runningOnStairsAS.Play();
        seq8TriggerCulsistRunningSounds.SetActive(true);
        LookAtCultist(1f);
        GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "ShiftToSprint");
        seq8ShiftSubOn = true;
        StartCoroutine(FadeMixerGroup.StartFade(GameManager.instance.audioMixer, "Ambience", 1f, 0f));
        // Every ground type gets a sprint speed of 3, then entries 3 and 4 get 3.1, so GroundTypes
        // needs at least five entries.
        foreach (FirstPersonController.GroundType item in GameManager.instance.firstPersonController.GroundTypes)
        {
            item.sprintSpeed = 3f;
        }
        GameManager.instance.firstPersonController.GroundTypes[3].sprintSpeed = 3.1f;
        GameManager.instance.firstPersonController.GroundTypes[4].sprintSpeed = 3.1f;
        GameManager.instance.firstPersonController.sprintSpeed = 3f;
        GameManager.instance.firstPersonController.sprintBobSpeed = 20f;
        GameManager.instance.firstPersonController.sprintBobAmount = 3f/100f;
        GameManager.instance.firstPersonController.iSprintBobSpeed = 20;
        GameManager.instance.firstPersonController.iSprintBobAmount = 3f/100f;
        chaseUpstairsAS.Play();

        cultistSeq8.isGoingToX = false;
        cultistSeq8.isAtX = false;
    }

    /// <summary>
    /// Records where the player is and what they are engaged with; the coroutines here set only
    /// OnRadio and OnChair.
    /// </summary>
    public enum State
    {
        OutsideDownstairs,
        OutsideUpstairs,
        Inside,
        OnChair,
        InComputer,
        OnRadio,
        OnRadioStanding,
        OnRadioBed,
        InBed,
        Talking,
        UnderBed
    }

    /// <summary>
    /// Lists the eight story stages in order.
    /// </summary>
    public enum Seq
    {
        Seq1,
        Seq2,
        Seq3,
        Seq4,
        Seq5,
        Seq6,
        Seq7,
        Seq8
    }

    /// <summary>
    /// Labels eleven areas, A through K, used in the eighth stage.
    /// </summary>
    public enum Seq8Area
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
}
