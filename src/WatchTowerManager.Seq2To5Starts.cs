/*
 * Puts the watchtower scene into the starting state for sequences two to five, one public method
 * per sequence, each of which sets fields, renderer settings, lights, audio, props, UI and player
 * placement directly in one pass. Each method rolls a temperature rounded to one decimal and an
 * integer wind value, then hands the temperature to SetTemperatureAtStart. The four methods write
 * many of the same shared fields (state, isLocked, isDoorOpen, seqPeed, woodInStove,
 * canGetUpFromChair), so the value of such a field after a start comes from that start alone. Door
 * and switch rotations are DOTween tweens that finish 0.3 to 0.5 seconds after the method returns,
 * while SetActive and keyword changes apply at once. Seq3Start starts the Seq3StartSub coroutine
 * for a delayed subtitle, and Seq4Start reads and clears two PlayerPrefs item flags to decide what
 * stays in the player's hands.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public partial class WatchTowerManager : MonoBehaviour
{
    public void Seq2Start()
    {
        // Float Random.Range includes both ends. The next three lines keep one decimal by
        // truncation, not rounding: 47.386 becomes 473.86, then 473, then 47.3. A negative roll
        // truncates toward zero, so -3.47 becomes -34.7, then -34, then -3.4.
        seq2Temp = Random.Range(GameManager.instance.seq1MinTemp, GameManager.instance.seq1MaxTemp);
        seq2Temp *= 10.0f;
        seq2Temp = (int)seq2Temp;
        seq2Temp /= 10.0f;

        // The float roll is cast to int, which truncates, so the maximum wind is reached only when
        // the roll lands exactly on seq1MaxWind.
        seq2Wind = (int)Random.Range(GameManager.instance.seq1MinWind, GameManager.instance.seq1MaxWind);

        SetTemperatureAtStart(seq2Temp);

        // Sequence two begins in bed, so the blinds are closed and the first-person controller is
        // switched off below in favour of the playerInBed rig.
        state = State.InBed;
        for(int i = 0; i < towerSunBlinds.Length; i++)
        {
            towerSunBlinds[i].CloseAtStart();
        }
        // Clearing the tag means any comparison or lookup by the fire finder's old tag no longer
        // matches it from here on.
        osborneFireFinder.tag = "Untagged";
        isLocked = false;
        isLightOn = false;
        isDoorOpen = false;
        // The door tweens shut over half a second, but isDoorOpen is already false before the
        // rotation ends.
        door.transform.DOLocalRotate(new Vector3(-90f, 0f, closeZ), 0.5f);

        tubeLight.SetActive(false);
        lightSwitch.transform.DOLocalRotate(new Vector3(0f, lightSwitchOffY, 0f), 0.3f);

        // Sets the mixer's Ambience parameter and the tower wind volume to their inside levels,
        // matching a start indoors.
        GameManager.instance.audioMixer.SetFloat("Ambience", ambienceLevelInside);
        windTowerAS.volume = windInsideVolume;

        GameManager.instance.firstPersonController.gameObject.SetActive(false);

        playerInBed.SetActive(true);

        lamp.SetActive(true);
        lampMaterial.EnableKeyword("_EMISSION");

        TurnOffRadioLight();

        RenderSettings.fogDensity = fogDensitySeq2;
        RenderSettings.fogColor = fogColorSeq2;
        RenderSettings.skybox = skyboxSeq2;
        triggerConnerCheckConvo = true;

        peeTrigger.SetActive(true);

        GameManager.instance.uIManager.controlsText.text = "";

        // The controller's object is inactive but keeps its transform, so it will face this
        // heading when it is turned back on.
        GameManager.instance.firstPersonController.transform.eulerAngles = new Vector3(0f, 17.91f, 0f);
        // Both bed camera behaviours are turned off before the bed rig and camera angles are
        // reset, so nothing moves those transforms once they are set.
        bedMovingCam.enabled = false;
        bedFovZoom.enabled = false;
        playerInBed.transform.localEulerAngles = new Vector3(0f, 30f, 0f);
        bedMovingCam.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);

        PlayUnintellegible();

        otherTower.material = otherTowerOff;

        bedSideLamp.EnableKeyword("_EMISSION");
        bedSideLampLight.SetActive(true);
        tubeLightMaterial.DisableKeyword("_EMISSION");
        lightSwitchBox.EnableKeyword("_EMISSION");
        fireStove.Play(true);
        fireAS.Play();
        fireLight.SetActive(true);
        isStoveOpen = false;
        GameManager.instance.uIManager.computerManager.taskbar3AM.gameObject.SetActive(true);
        // Sequence one subtitle objects are hidden and sequence two ones shown. The later starts
        // hide both sets.
        for (int i = 0; i < seq1Subs.Length; i++)
        {
            seq1Subs[i].SetActive(false);
        }
        for (int i = 0; i < seq2Subs.Length; i++)
        {
            seq2Subs[i].SetActive(true);
        }
        // The clock hands turn only around local X; the Y and Z values are carried over from the
        // hour hand.
        clockArmHour.localEulerAngles = new Vector3(seq2ClockHour, clockArmHour.localEulerAngles.y, clockArmHour.localEulerAngles.z);
        clockArmMinute.localEulerAngles = new Vector3(seq2ClockMinute, clockArmHour.localEulerAngles.y, clockArmHour.localEulerAngles.z);

        // The generator starts out running, so its indicator shows green, the shed light and its
        // switch are on and the running sound plays.
        isGeneratorOn = true;
        redLight.SetActive(false);
        greenLight.SetActive(true);
        lamp.SetActive(true);
        lampMaterial.EnableKeyword("_EMISSION");
        radioScreenMaterial.EnableKeyword("_EMISSION");
        shedLight.SetActive(true);
        shedLightMaterial.EnableKeyword("_EMISSION");
        lightSwitchShed.transform.DOLocalRotate(new Vector3(0f, 6.825f, 0f), 0.3f);
        isShedLightOn = true;
        generatorRunningAS.Play();
        radio.StopAtStart();

        ovenMaterial.DisableKeyword("_EMISSION");
        casseroleDay1.SetActive(true);
        knife.SetActive(true);
        board.SetActive(true);
        casserole.gameObject.SetActive(false);

        // The report counts as done at the start of sequence two; Seq3Start and Seq4Start set it
        // back to false.
        GameManager.instance.watchTowerManager.reportDone = true;

        anemometer.GlowOffInstant();

        woodpileLater.SetActive(true);
        lampMaterial2.SetFloat("_Brightness", 0f);
        middleLight.SetActive(false);
        toTriggerStoveConvo = false;
        lightSeq5.SetActive(true);
        GameManager.instance.uIManager.computerManager.defaultScreen.SetActive(false);
        GameManager.instance.uIManager.computerManager.screen.SetActive(false);
        seq2OutsideFirstTime = true;
        gas.ClearPS();
        GameManager.instance.uIManager.computerManager.ResetComputer();
        // The shared reset helpers run after the sequence-specific props are set.
        ResetObjects();
        FloodLightsBackOn();
        RadioLightStopBlinking();
        seq1UpstairsBlocker.SetActive(true);
        // Every start method ends by setting these flags. Here wood is already in the stove,
        // unlike Seq4Start.
        seqPeed = false;
        woodInStove = true;
        canGetUpFromChair = true;
    }

    public void Seq3Start()
    {
        seq3Temp = Random.Range(GameManager.instance.seq1MinTemp, GameManager.instance.seq1MaxTemp);
        seq3Temp *= 10.0f;
        seq3Temp = (int)seq3Temp;
        seq3Temp /= 10.0f;

        seq3Wind = (int)Random.Range(GameManager.instance.seq1MinWind, GameManager.instance.seq1MaxWind);

        SetTemperatureAtStart(seq3Temp);

        // Sequence three starts outdoors upstairs, so the blinds open and the mixer and wind use
        // their outside levels.
        state = State.OutsideUpstairs;
        lightNight.SetActive(false);
        lightEvening.SetActive(true);
        for (int i = 0; i < towerSunBlinds.Length; i++)
        {
            towerSunBlinds[i].OpenAtStart();
        }
        osborneFireFinder.tag = "Untagged";
        isLocked = false;
        isLightOn = false;
        isDoorOpen = false;
        door.transform.DOLocalRotate(new Vector3(-90f, 0f, closeZ), 0.5f);
        seq3InsideFirstTime = true;

        middleLight.SetActive(false);
        tubeLight.SetActive(false);

        GameManager.instance.audioMixer.SetFloat("Ambience", ambienceLevelOutside);
        windTowerAS.volume = windOutsideVolume;

        lamp.SetActive(false);
        lampMaterial.DisableKeyword("_EMISSION");
        // The second lamp material is set to 3.23 brightness here and in Seq4Start, and to 0 in
        // Seq2Start and Seq5Start.
        lampMaterial2.SetFloat("_Brightness", 3.23f);
        bedSideLamp.DisableKeyword("_EMISSION");
        bedSideLampLight.SetActive(false);
        tubeLightMaterial.DisableKeyword("_EMISSION");
        lightSwitchBox.EnableKeyword("_EMISSION");

        RenderSettings.fogDensity = fogDensitySeq3;
        RenderSettings.fogColor = fogColorSeq3;
        RenderSettings.skybox = skyboxSeq3;
        RenderSettings.ambientLight = ambientColorSeq3;

        // The controls hint is a localized "Sip" text from the ep4_controls table, fitting the
        // mug-in-hand start.
        GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "Sip");

        lightSwitch.transform.DOLocalRotate(new Vector3(0f, lightSwitchOffY, 0f), 0.3f);

        otherTower.material = otherTowerOn;

        fireAS.Stop();
        fireLight.SetActive(false);
        isStoveOpen = false;
        GameManager.instance.uIManager.computerManager.taskbar3AM.gameObject.SetActive(false);
        GameManager.instance.uIManager.computerManager.taskbar7PM.gameObject.SetActive(true);
        for (int i = 0; i < seq1Subs.Length; i++)
        {
            seq1Subs[i].SetActive(false);
        }
        for (int i = 0; i < seq2Subs.Length; i++)
        {
            seq2Subs[i].SetActive(false);
        }
        clockArmHour.localEulerAngles = new Vector3(seq3ClockHour, clockArmHour.localEulerAngles.y, clockArmHour.localEulerAngles.z);
        // The minute hand uses a fixed 22.92 degrees rather than a sequence field.
        clockArmMinute.localEulerAngles = new Vector3(22.92f, clockArmHour.localEulerAngles.y, clockArmHour.localEulerAngles.z);

        //Spawn Player on FPS position
        GameManager.instance.playerFP.transform.position = fpsPositionSeq3.position;
        // A local Y of 378 degrees gives the same facing as 18 degrees.
        GameManager.instance.playerFP.transform.localEulerAngles = new Vector3(0f, 378f, 0f);

        //Birds
        birdsFlock.SetActive(true);

        //Mug in hand on
        mugInHand.gameObject.SetActive(true);

        // The coroutine waits first, so the rest of this method runs before the subtitle appears.
        StartCoroutine(Seq3StartSub());


        // The sip step is armed and the click step is not. The free-walk controller is off while
        // the picture mode and coffee-holding objects are active.
        seq3NextSip = true;
        seq3NextClick = false;
        GameManager.instance.firstPersonController.gameObject.SetActive(false);
        pictureMode.gameObject.SetActive(true);
        playerCoffee.SetActive(true);

        // Swaps the ambience clip to the evening track and silences the main crickets source and
        // every extra one.
        GameManager.instance.ambienceAudioSource.clip = eveningAmb;
        GameManager.instance.ambienceAudioSource.Play();
        GameManager.instance.cricketsAudioSource.Stop();
        foreach(AudioSource a in GameManager.instance.cricketsExtraAudioSource)
        {
            a.Stop();
        }
        radio.PlaySeq3();

        isGeneratorOn = true;
        redLight.SetActive(false);
        greenLight.SetActive(true);
        lamp.SetActive(true);
        lampMaterial.EnableKeyword("_EMISSION");
        TurnOffRadioLight();
        shedLight.SetActive(true);
        shedLightMaterial.EnableKeyword("_EMISSION");
        lightSwitchShed.transform.DOLocalRotate(new Vector3(0f, 6.825f, 0f), 0.3f);
        isShedLightOn = true;
        generatorRunningAS.Play();

        // PlayerPrefs values persist between sessions, so this flag stays at 1 after the game is
        // restarted.
        PlayerPrefs.SetInt("SmokeWoods", 1);

        GameManager.instance.uIManager.screenSpaceUI.SetActive(false);
        GameManager.instance.uIManager.objectsParent.SetActive(false);


        ovenMaterial.DisableKeyword("_EMISSION");
        casseroleDay1.SetActive(false);
        knife.SetActive(false);
        board.SetActive(false);
        casserole.gameObject.SetActive(true);

        GameManager.instance.watchTowerManager.reportDone = false;

        anemometer.GlowOffInstant();

        // Every outside light object is turned off and the floodlight material loses its glow.
        for(int i = 0; i < outsideLights.Length; i++)
        {
            outsideLights[i].SetActive(false);
        }
        floodLight.DisableKeyword("_EMISSION");
        GameManager.instance.uIManager.computerManager.defaultScreen.SetActive(true);
        GameManager.instance.uIManager.computerManager.screen.SetActive(false);

        badGuy.gameObject.SetActive(false);

        lightSeq5.SetActive(false);

        EerieStringsAudioSource.Stop();

        GameManager.instance.ambiencePianoAudioSource.Stop();

        gas.ClearPS();

        RadioLightStopBlinking();

        GameManager.instance.uIManager.computerManager.ResetComputer();
        ResetObjects();

        // The mug is put in hand after ResetObjects has run.
        GameManager.instance.itemPickUp.MugInHand();

        // Trail blockers go up for this sequence, while the upstairs blocker that Seq2Start turns
        // on is taken down.
        seq3TrailBlockers.SetActive(true);
        seq1UpstairsBlocker.SetActive(false);

        seqPeed = false;
        woodInStove = true;
        WolfAndLightTrigger.SetActive(false);
        canGetUpFromChair = true;
    }

    public IEnumerator Seq3StartSub()
    {
        // WaitForSeconds uses scaled time, so a changed Time.timeScale lengthens or shortens the
        // five-second delay.
        yield return new WaitForSeconds(5.0f);
        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "TimeMelts"));

    }

    public void Seq4Start()
    {
        //46-51
        seq4Temp = Random.Range(46f, 51f);
        seq4Temp *= 10.0f;
        seq4Temp = (int)seq4Temp;
        seq4Temp /= 10.0f;

        // Integer Random.Range excludes its maximum, so the wind is 17 to 21.
        seq4Wind = Random.Range(17, 22);

        SetTemperatureAtStart(seq4Temp);

        //Player on FPS position
        GameManager.instance.playerFP.transform.position = fpsPositionSeq4.position;
        GameManager.instance.playerFP.transform.localEulerAngles = new Vector3(0f, 64f, 0f);

        RenderSettings.fogColor = fogColorSeq4;
        RenderSettings.skybox = skyboxSeq4;

        // Sequence four starts outside downstairs with the tube light on, so isLightOn is true and
        // the switch turns to its on angle.
        state = State.OutsideDownstairs;
        for (int i = 0; i < towerSunBlinds.Length; i++)
        {
            towerSunBlinds[i].OpenAtStart();
        }
        osborneFireFinder.tag = "Untagged";
        isLocked = false;
        isLightOn = true;
        isDoorOpen = false;
        door.transform.DOLocalRotate(new Vector3(-90f, 0f, closeZ), 0.5f);
        seq3InsideFirstTime = true;

        middleLight.SetActive(true);
        tubeLight.SetActive(true);
        tubeLightMaterial.EnableKeyword("_EMISSION");

        GameManager.instance.audioMixer.SetFloat("Ambience", ambienceLevelOutside);
        windTowerAS.volume = windOutsideVolume;
        // The switch box stops glowing while the light is on; the other starts make it glow when
        // the light is off.
        lightSwitchBox.DisableKeyword("_EMISSION");

        lamp.SetActive(true);
        lampMaterial.DisableKeyword("_EMISSION");
        lampMaterial2.SetFloat("_Brightness", 3.23f);

        lightSwitch.transform.DOLocalRotate(new Vector3(0f, lightSwitchOnY, 0f), 0.3f);

        isGeneratorOn = true;
        redLight.SetActive(false);
        greenLight.SetActive(true);
        lamp.SetActive(true);
        lampMaterial.EnableKeyword("_EMISSION");
        TurnOffRadioLight();
        shedLight.SetActive(true);
        shedLightMaterial.EnableKeyword("_EMISSION");
        lightSwitchShed.transform.DOLocalRotate(new Vector3(0f, 6.825f, 0f), 0.3f);
        isShedLightOn = true;
        generatorRunningAS.Play();

        bedSideLamp.DisableKeyword("_EMISSION");
        bedSideLampLight.SetActive(false);
        for (int i = 0; i < seq1Subs.Length; i++)
        {
            seq1Subs[i].SetActive(false);
        }
        for (int i = 0; i < seq2Subs.Length; i++)
        {
            seq2Subs[i].SetActive(false);
        }
        clockArmHour.localEulerAngles = new Vector3(seq1ClockHour + 35.0f, clockArmHour.localEulerAngles.y, clockArmHour.localEulerAngles.z);
        clockArmMinute.localEulerAngles = new Vector3(seq1ClockMinute - 20.0f, clockArmHour.localEulerAngles.y, clockArmHour.localEulerAngles.z);

        GameManager.instance.uIManager.screenSpaceUI.SetActive(false);
        GameManager.instance.uIManager.objectsParent.SetActive(false);

        radio.StopAtStart();

        // The fade is run as a coroutine on this component, so it stops if this object is
        // deactivated.
        StartCoroutine(GameManager.instance.uIManager.FadeIn());

        ovenMaterial.DisableKeyword("_EMISSION");
        casseroleDay1.SetActive(false);
        knife.SetActive(false);
        board.SetActive(false);
        casserole.gameObject.SetActive(true);
        // Turns on every message in the first notification list; the list must hold at least one
        // entry.
        for(int i = 0; i < GameManager.instance.uIManager.notifSystem.list[0].messages.Length; i++)
        {
            GameManager.instance.uIManager.notifSystem.list[0].messages[i].SetActive(true);
        }

        GameManager.instance.watchTowerManager.reportDone = false;

        GameManager.instance.uIManager.computerManager.taskbar11PM.gameObject.SetActive(true);
        // The wood storage collider and canPickUpWood are switched on while woodInStove ends
        // false, so this sequence starts with an empty stove.
        woodStorage.GetComponent<BoxCollider>().enabled = true;
        canPickUpWood = true;

        // These are the clock angles this method leaves in place: hour hand at 0 and minute hand
        // at -112.5 around local X.
        clockArmHour.localEulerAngles = new Vector3(0f, clockArmHour.localEulerAngles.y, clockArmHour.localEulerAngles.z);
        clockArmMinute.localEulerAngles = new Vector3(-112.5f, clockArmHour.localEulerAngles.y, clockArmHour.localEulerAngles.z);

        anemometer.GlowOffInstant();

        wasOutside = false;
        GameManager.instance.uIManager.computerManager.defaultScreen.SetActive(true);
        GameManager.instance.uIManager.computerManager.screen.SetActive(false);

        gas.ClearPS();
        FloodLightsBackOn();
        PlayerPrefs.SetInt("Seq4", 1);
        // The bag is detached from its parent and placed at bagPosition, then the pickup
        // references and in-hand flags are cleared. The bag reference must not be null at this
        // point.
        GameManager.instance.itemPickUp.bag.transform.parent = null;
        GameManager.instance.itemPickUp.bag.transform.position = bagPosition.transform.position;
        GameManager.instance.itemPickUp.bag = null;
        GameManager.instance.itemPickUp.inHandBag = false;
        GameManager.instance.itemPickUp.inHand = false;

        // Both flags are read, with 0 when a key is missing, before being reset to 0, so the old
        // values still decide the two branches below. For example, a stored InHandSpray of 1 is
        // read as 1, stored as 0, and then the spray is equipped.
        int checkHasFlashlight = PlayerPrefs.GetInt("InHandFlashlight", 0);
        int checkHasSpray = PlayerPrefs.GetInt("InHandSpray", 0);
        PlayerPrefs.SetInt("InHandFlashlight", 0);
        PlayerPrefs.SetInt("InHandSpray", 0);
        if (checkHasFlashlight == 0)
        {
            // The flashlight is moved and switched off through its own calls before the references
            // to it are cleared, since after that itemPickUp can no longer reach it.
            GameManager.instance.itemPickUp.flashLightItem.transform.parent = null;
            GameManager.instance.itemPickUp.flashLightItem.transform.position = flashLightPosition.transform.position;
            GameManager.instance.itemPickUp.flashLight.TurnFlashlightOff();
            GameManager.instance.itemPickUp.flashLight.ForceTurnOff();
            GameManager.instance.itemPickUp.flashLight.inHand = false;
            GameManager.instance.itemPickUp.flashLightItem = null;
            GameManager.instance.itemPickUp.flashLight = null;
            GameManager.instance.itemPickUp.inHandFlashlight = false;
            GameManager.instance.itemPickUp.inHand = false;
        }

        if (checkHasSpray == 1)
        {
            // The spray object in the tower is hidden and the held version is equipped through the
            // pickup system.
            spray.SetActive(false);
            GameManager.instance.itemPickUp.SprayInHandWatchTower();
        }

        whistleShackAS.Play();
        seqPeed = false;
        woodInStove = false;
        canGetUpFromChair = true;
    }

    public void Seq5Start()
    {
        //46-51
        seq5Temp = Random.Range(46f, 51f);
        seq5Temp *= 10.0f;
        seq5Temp = (int)seq5Temp;
        seq5Temp /= 10.0f;

        // Integer range with an exclusive maximum, so the wind is 21 to 27.
        seq5Wind = Random.Range(21, 28);

        // Sequence five moves and turns the directional light to its own stored position and
        // rotation.
        directionalLight.position = seq5DirectionLightPosition;
        directionalLight.localEulerAngles = seq5DirectionLightRotation;
        SetTemperatureAtStart(seq5Temp);

        //Spawn Player on FPS position
        GameManager.instance.playerFP.transform.position = fpsPositionSeq4.position;
        GameManager.instance.playerFP.transform.localEulerAngles = new Vector3(0f, 64f, 0f);

        // Sequence five starts in bed with the blinds closed. The cultist and the sequence-five
        // light object are switched on.
        state = State.InBed;
        for (int i = 0; i < towerSunBlinds.Length; i++)
        {
            towerSunBlinds[i].CloseAtStart();
        }
        osborneFireFinder.tag = "Untagged";
        cultist.gameObject.SetActive(true);
        lightSeq5.SetActive(true);
        isLocked = false;
        isLightOn = false;
        isDoorOpen = false;
        door.transform.DOLocalRotate(new Vector3(-90f, 0f, closeZ), 0.5f);

        middleLight.SetActive(false);
        tubeLight.SetActive(false);

        lightSwitch.transform.DOLocalRotate(new Vector3(0f, lightSwitchOffY, 0f), 0.3f);

        GameManager.instance.audioMixer.SetFloat("Ambience", ambienceLevelInside);
        windTowerAS.volume = windInsideVolume;
        GameManager.instance.firstPersonController.gameObject.SetActive(false);
        // With the controller disabled, the player object ends up at the bed's position, which
        // overrides the placement at fpsPositionSeq4 above.
        GameManager.instance.playerFP.transform.position = playerBed.transform.position;
        playerInBedSeq5.SetActive(true);

        lamp.SetActive(false);
        lampMaterial.DisableKeyword("_EMISSION");
        lampMaterial2.SetFloat("_Brightness", 0f);
        TurnOffRadioLight();
        triggerConnerCheckConvo = true;
        GameManager.instance.uIManager.controlsText.text = "";

        GameManager.instance.firstPersonController.transform.eulerAngles = new Vector3(0f, 17.91f, 0f);
        // Unlike Seq2Start, the field-of-view zoom on the sequence-five bed rig stays enabled
        // while its moving camera is off.
        bedMovingCamSeq5.enabled = false;
        bedFovZoomSeq5.enabled = true;
        playerInBedSeq5.transform.localEulerAngles = new Vector3(0f, 30f, 0f);
        bedMovingCamSeq5.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);


        otherTower.material = otherTowerOff;

        // The bedside lamp and its light are off here, while Seq2Start turns them on.
        bedSideLamp.DisableKeyword("_EMISSION");
        bedSideLampLight.SetActive(false);
        tubeLightMaterial.DisableKeyword("_EMISSION");
        lightSwitchBox.EnableKeyword("_EMISSION");
        fireStove.Play(true);
        fireAS.Play();
        fireLight.SetActive(true);
        isStoveOpen = false;
        GameManager.instance.uIManager.computerManager.taskbar3AM.gameObject.SetActive(true);
        for (int i = 0; i < seq1Subs.Length; i++)
        {
            seq1Subs[i].SetActive(false);
        }
        for (int i = 0; i < seq2Subs.Length; i++)
        {
            seq2Subs[i].SetActive(false);
        }
        // Sequence five reuses the sequence-two clock angles.
        clockArmHour.localEulerAngles = new Vector3(seq2ClockHour, clockArmHour.localEulerAngles.y, clockArmHour.localEulerAngles.z);
        clockArmMinute.localEulerAngles = new Vector3(seq2ClockMinute, clockArmHour.localEulerAngles.y, clockArmHour.localEulerAngles.z);

        isGeneratorOn = true;
        redLight.SetActive(false);
        greenLight.SetActive(true);
        shedLight.SetActive(true);
        shedLightMaterial.EnableKeyword("_EMISSION");
        lightSwitchShed.transform.DOLocalRotate(new Vector3(0f, 6.825f, 0f), 0.3f);
        isShedLightOn = true;
        generatorRunningAS.Play();

        // The usual ambience source stops and the separate sequence-five ambience source plays in
        // its place.
        GameManager.instance.ambienceAudioSource.Stop();
        GameManager.instance.ambienceSeq5AudioSource.Play();

        for(int i = 0; i < seq5Triggers.Length; i++)
        {
            seq5Triggers[i].SetActive(true);
        }

        // The ingredient props are hidden so that only the half-eaten casserole is left.
        cheese.SetActive(false);
        pasta.SetActive(false);
        pepperoni.SetActive(false);
        sauce.SetActive(false);
        tomato.SetActive(false);

        woodpileLater.SetActive(true);

        casseroleDay1.SetActive(false);
        knife.SetActive(false);
        board.SetActive(false);
        // The casserole is parented into the fridge with a zeroed local position and rotation, so
        // it sits at the parent's origin. A Rigidbody, if it has one, is made kinematic so physics
        // does not move it.
        casserole.transform.parent = casseroleParentInsideFridge;
        casserole.transform.localPosition = Vector3.zero;
        casserole.transform.localEulerAngles = Vector3.zero;
        casserole.HalfEaten();
        casserole.gameObject.SetActive(true);
        if (casserole.gameObject.GetComponent<Rigidbody>() != null)
        {
            casserole.gameObject.GetComponent<Rigidbody>().isKinematic = true;
        }

        cultistFlashlight.SetActive(true);
        seq5CultistGoneTrigger.SetActive(true);
        seq5CultistDisableTrigger.SetActive(true);

        GameManager.instance.uIManager.computerManager.defaultScreen.SetActive(false);
        GameManager.instance.uIManager.computerManager.screen.SetActive(false);

        // Stores a persistent PlayerPrefs flag, which stays set across sessions.
        PlayerPrefs.SetInt("SomethingStrange", 1);

        radio.StopAtStart();

        gas.ClearPS();
        GameManager.instance.uIManager.computerManager.ResetComputer();
        ResetObjects();

        FloodLightsBackOn();

        // Turns on the messages of the first two notification lists, so the list must hold at
        // least two entries.
        for(int i = 0; i < GameManager.instance.uIManager.notifSystem.list[0].messages.Length; i++)
        {
            GameManager.instance.uIManager.notifSystem.list[0].messages[i].SetActive(true);
        }
        for (int i = 0; i < GameManager.instance.uIManager.notifSystem.list[1].messages.Length; i++)
        {
            GameManager.instance.uIManager.notifSystem.list[1].messages[i].SetActive(true);
        }

        seqPeed = false;
        woodInStove = true;
        canGetUpFromChair = true;
    }
}
