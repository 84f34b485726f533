#pragma warning disable 649
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TMPro;
using EasyRoads3Dv3;
using UnityEngine.SceneManagement;
using System;
using CameraFilterPack;
using F2FAudioSettings;
using Yarn.Unity;
using PathCreation;
using Steamworks;

public partial class WatchTowerManager : MonoBehaviour
{
    #region 21-01-2021
    /// <summary>
    /// Every start method in this file sets this to false, whatever it held before.
    /// </summary>
    public bool isDoorOpen = true;
    float closeZ = -156.6f;
    float openZ = -63.377f;

    /// <summary>
    /// Local Y angles in degrees that DOLocalRotate turns the light switches to. Seq6 turns the
    /// tower switch to the on angle and the Seq8 starts turn it to the off angle. The shed switch
    /// is turned to the off angle in every start.
    /// </summary>
    float lightSwitchOnY = -41.087f;
    float lightSwitchOffY = 6.825f;
    /// <summary>
    /// Seq6 sets this to true and activates the tube light. The Seq8 starts set it to false and
    /// deactivate the tube light, so the flag and the light's active state match after each start.
    /// </summary>
    public bool isLightOn = true;
    /// <summary>
    /// HeaderAttribute only labels the following fields in the Unity inspector and has no effect at
    /// runtime.
    /// </summary>
    [HeaderAttribute("Sequence 2")]
    public float fogDensitySeq2 = 0.018f;
    public float windInsideVolume = 0.2f;
    /// <summary>
    /// These are public and can be set in the inspector, but every Seq8 start overwrites both wind
    /// volumes with 0.1 and 0.25 at runtime. After one of those starts runs, the inspector values
    /// no longer apply for the rest of that session.
    /// </summary>
    public float windOutsideVolume = 1f;
    public float windTransitionTime = 0.5f;
    public float ambienceLevelInside = -5f;
    public float lightIntensity = 0.35f;

    [HeaderAttribute("Sequence 3")]
    public float fogDensitySeq3 = 0.018f;

    /// <summary>
    /// HideInInspector hides a public field from the inspector, but Unity still serializes it, so a
    /// stored value can override the initializer.
    /// </summary>
    [HideInInspector]
    public float zScaleValueAt0 = 38f;
    [HideInInspector]
    public float zScaleValueAt100 = 76.8f;

    public bool computerFirstTime = true;
    float lerpSpeed = 3f;

    /// <summary>
    /// Each pair holds X local Euler angles in degrees for the hour and minute clock hands. The
    /// Seq8 starts apply the seq2 pair, while Seq6 writes its own literal angles instead.
    /// </summary>
    float seq1ClockHour = 250.71f;
    float seq1ClockMinute = 103.2f;

    float seq2ClockHour = 10.7f;
    float seq2ClockMinute = 70.8f;
    public bool seq2OutsideFirstTime = true;

    /// <summary>
    /// The seq3, seq4, seq5 and seq6 pairs hold identical hand angles.
    /// </summary>
    float seq3ClockHour = 133.7f;
    float seq3ClockMinute = 160.92f;
    [HideInInspector]
    public bool seq3NextSip = true;

    float seq4ClockHour = 133.7f;
    float seq4ClockMinute = 160.92f;

    float seq5ClockHour = 133.7f;
    float seq5ClockMinute = 160.92f;
    Vector3 seq5DirectionLightPosition = new Vector3(314.32f, 46.61f, 319.78f);
    /// <summary>
    /// A Y of 403.4 degrees gives the same orientation as 43.4 degrees, because Euler angles wrap
    /// every 360.
    /// </summary>
    Vector3 seq5DirectionLightRotation = new Vector3(55.14f, 403.4f, 95.415f);

    float seq6ClockHour = 133.7f;
    float seq6ClockMinute = 160.92f;
    [HideInInspector]
    public bool seq6StandUpDone = true;
    [HideInInspector]
    public bool seq6CanGetOff = true;
    #endregion

    #region 22-01-2021

    bool openingFridgeFirstTime = true;
    bool blink1once = true;
    bool blink2once = true;
    bool blink3once = true;
    bool blink4once = true;

    #endregion

    #region 28-01-2021

    bool wasOutside = true;

    #endregion

    #region 03-02-2021

    public bool seqCanPee = true;
    public bool canGetUpFromChair = true;

    #endregion

    #region GEN2
    #region S1
    public bool insideFirstTime = true;
    bool seq3InsideFirstTime = true;

    bool seq4InsideFirstTime = true;

    /// <summary>
    /// Sets up the whole scene for sequence 6 in one call: weather, open and closed blinds, lights
    /// on, generator running, a cold half-eaten casserole in the fridge, food and report flags set,
    /// sequence 6 triggers on, and all notifications visible.
    /// </summary>
    public void Seq6StartTesting()
    {
        // Keeps one decimal place by truncating: 56.789 becomes 567.89, then 567, then 56.7. The
        // (int) cast drops the fraction, so the result never rounds up.
        seq6Temp = UnityEngine.Random.Range(54f, 59f);
        seq6Temp *= 10;
        seq6Temp = (int)seq6Temp;
        seq6Temp /= 10;

        // The int overload of Random.Range excludes its maximum, so this gives a whole number from
        // 21 to 27.
        seq6Wind = UnityEngine.Random.Range(21, 28);

        // Receives the already truncated value, so the temperature applied to the scene and the
        // one stored in seq6Temp are the same.
        SetTemperatureAtStart(seq6Temp);
        wind.WindSpeed = 120;
        
        // This is replaced by OutsideDownstairs further down, so after the method returns the
        // state is OutsideDownstairs.
        state = State.OutsideUpstairs;

        foreach (var blind in towerSunBlinds)
        {
            blind.OpenAtStart();
        }

        // These blinds are closed, and their BoxColliders are turned off so raycasts and
        // collisions no longer hit them. GetComponent returns null if a blind has no BoxCollider,
        // and the .enabled access then throws.
        foreach (var blind in towerSunBlindsSeq6Close)
        {
            blind.CloseAtStart();
            blind.GetComponent<BoxCollider>().enabled = false;
        }

        isLocked = false;
        isLightOn = true;
        isDoorOpen = false;
        seq3InsideFirstTime = true;

        middleLight.SetActive(true);
        tubeLight.SetActive(true);

        // AudioMixer.SetFloat writes an exposed mixer parameter. It returns false and changes
        // nothing if no exposed parameter is named Ambience.
        GameManager.instance.audioMixer.SetFloat("Ambience", -16);
        windTowerAS.volume = windOutsideVolume;

        lightSwitchBox.DisableKeyword("_EMISSION");

        lamp.SetActive(true);
        lampMaterial.DisableKeyword("_EMISSION");
        lampMaterial2.SetFloat("_Brightness", 3.23f);

        radioScreenMaterial.EnableKeyword("_EMISSION");
        // DOTween animates the rotation over 0.3 seconds with a linear ease, so the switch reaches
        // the target angle a few frames later rather than at once.
        lightSwitch.transform.DOLocalRotate(new Vector3(0, lightSwitchOnY, 0), 0.3f).SetEase(Ease.Linear);
        otherTower.material = otherTowerOn;
        tubeLightMaterial.EnableKeyword("_EMISSION");

        fireAS.Stop();
        fireLight.SetActive(false);
        isStoveOpen = false;

        GameManager.instance.uIManager.computerManager.taskbar7PM.gameObject.SetActive(true);

        foreach (var item in seq1Subs)
        {
            item.SetActive(false);
        }

        // Only the X angle of each hand is replaced. The other two components are copied from the
        // hour hand's current rotation.
        clockArmHour.localEulerAngles = new Vector3(17.100006f, clockArmHour.localEulerAngles.y, clockArmHour.localEulerAngles.z);
        clockArmMinute.localEulerAngles = new Vector3(67.9f, clockArmHour.localEulerAngles.y, clockArmHour.localEulerAngles.z);

        isGeneratorOn = true;
        redLight.SetActive(false);
        greenLight.SetActive(true);

        lamp.SetActive(true);
        // Emission was turned off on this material a few steps earlier and is turned on again
        // here, so it ends the method enabled.
        lampMaterial.EnableKeyword("_EMISSION");
        radioScreenMaterial.EnableKeyword("_EMISSION");
        shedLight.SetActive(true);
        shedLightMaterial.EnableKeyword("_EMISSION");
        lightSwitchShed.transform.DOLocalRotate(new Vector3(0, lightSwitchOffY, 0), 0.3f).SetEase(Ease.Linear);
        isShedLightOn = true;

        generatorRunningAS.Play();

        // Hides both screen-space UI roots so that no interface is visible when control returns to
        // the player.
        GameManager.instance.uIManager.screenSpaceUI.SetActive(false);
        GameManager.instance.uIManager.objectsParent.SetActive(false);

        ovenMaterial.DisableKeyword("_EMISSION");
        casseroleDay1.SetActive(false);
        knife.SetActive(false);
        board.SetActive(false);
        casserole.gameObject.SetActive(true);

        GameManager.instance.watchTowerManager.reportDone = false;

        anemometer.GlowOffInstant();

        flarePS.gameObject.SetActive(true);
        flareAS.gameObject.SetActive(true);

        cheese.SetActive(false);
        pasta.SetActive(false);
        pepperoni.SetActive(false);
        sauce.SetActive(false);
        tomato.SetActive(false);

        woodStorage.GetComponent<BoxCollider>().enabled = true;
        canPickUpWood = true;

        casseroleDay1.SetActive(false);
        knife.SetActive(false);
        board.SetActive(false);
        casserole.gameObject.SetActive(true);
        // Re-parents the casserole under the fridge anchor and zeroes its local position and
        // rotation, so it sits exactly on the anchor whatever its previous world pose was.
        casserole.transform.parent = casseroleParentInsideFridge;
        casserole.transform.localPosition = Vector3.zero;
        casserole.transform.localEulerAngles = Vector3.zero;
        // HalfEaten runs first and isCold is set afterwards, so the casserole ends up both half
        // eaten and cold.
        casserole.HalfEaten();
        casserole.isCold = true;

        // Changes crouch values on the shared controller, so the new values stay in effect after
        // this method returns.
        GameManager.instance.firstPersonController.crouchHeight = 1.5f;
        GameManager.instance.firstPersonController.crouchingCenter.y = 0.15f;

        state = State.OutsideDownstairs;
        GameManager.instance.uIManager.controlsText.text = "";
        // Marks the sequence 6 meal and report as done before the triggers are switched on, so
        // those triggers see a finished state.
        seq6FoodEaten = true;
        seq6ReportDone = true;

        foreach (var item in seq6Triggers)
        {
            item.SetActive(true);
        }

        // Runs after isStoveOpen is cleared and the fire is stopped, so the stove is reset from a
        // closed, unlit state.
        ResetStove();

        // Activates every message in notification lists 0 and 1. Indexing throws if fewer than two
        // lists exist.
        foreach (var item in GameManager.instance.uIManager.notifSystem.list[0].messages)
        {
            item.SetActive(true);
        }

        foreach (var item in GameManager.instance.uIManager.notifSystem.list[1].messages)
        {
            item.SetActive(true);
        }
    }
        #endregion
    #endregion


    /// <summary>
    /// Baseline for sequence 8: night-time settings, tower light off, bedside lamp and stove fire
    /// on, generator running, day-one kitchen props shown, the cult camp active, the sequence 8
    /// ambience playing, binoculars in hand, and the mount trigger enabled.
    /// </summary>
    public void Seq8StartOutside()
    {
        // The range reuses the seq1 temperature limits from GameManager. The value is then
        // truncated to one decimal place in the same way as in Seq6.
        seq8Temp = UnityEngine.Random.Range(GameManager.instance.seq1MinTemp, GameManager.instance.seq1MaxTemp);
        seq8Temp *= 10;
        seq8Temp = (int)seq8Temp;
        seq8Temp /= 10;

        // The (int) cast drops any fraction of the drawn value, for example 12.9 becomes 12.
        seq8Wind = (int)UnityEngine.Random.Range(GameManager.instance.seq1MinWind, GameManager.instance.seq1MaxWind);

        SetTemperatureAtStart(seq8Temp);

        state = State.OutsideUpstairs;

        foreach (var blind in towerSunBlinds)
        {
            blind.CloseAtStart();
        }

        isLocked = false;
        isLightOn = false;
        isDoorOpen = false;

        tubeLight.SetActive(false);

        lightSwitch.transform.DOLocalRotate(new Vector3(0, lightSwitchOffY, 0), 0.3f).SetEase(Ease.Linear);

        // The mixer parameter takes ambienceLevelOutside here, not a literal value.
        GameManager.instance.audioMixer.SetFloat("Ambience", ambienceLevelOutside);

        // The fields are written before the volume is assigned, so the wind source starts at 0.1.
        windInsideVolume = 0.1f;
        windOutsideVolume = 0.25f;
        windTowerAS.volume = windInsideVolume;

        lamp.SetActive(true);
        lampMaterial.EnableKeyword("_EMISSION");
        radioScreenMaterial.EnableKeyword("_EMISSION");

        GameManager.instance.uIManager.controlsText.text = "";

        // Sets the player's yaw and turns off the bed camera scripts, then sets the bed rig angles
        // directly. With those scripts disabled, nothing moves these transforms after this.
        GameManager.instance.firstPersonController.transform.eulerAngles = new Vector3(0, 17.91f, 0);
        bedMovingCam.enabled = false;
        bedFovZoom.enabled = false;
        playerInBed.transform.localEulerAngles = new Vector3(0, 30, 0);
        bedMovingCam.transform.localEulerAngles = new Vector3(-90, 0, 0);

        bedSideLamp.EnableKeyword("_EMISSION");
        bedSideLampLight.SetActive(true);

        tubeLightMaterial.DisableKeyword("_EMISSION");
        lightSwitchBox.EnableKeyword("_EMISSION");

        fireStove.Play(true);
        fireAS.Play();
        fireLight.SetActive(true);
        isStoveOpen = false;

        GameManager.instance.uIManager.computerManager.taskbar3AM.gameObject.SetActive(true);

        foreach (var item in seq1Subs)
        {
            item.SetActive(false);
        }

        // Both hands take the seq2 angles.
        clockArmHour.localEulerAngles = new Vector3(seq2ClockHour, clockArmHour.localEulerAngles.y, clockArmHour.localEulerAngles.z);
        clockArmMinute.localEulerAngles = new Vector3(seq2ClockMinute, clockArmHour.localEulerAngles.y, clockArmHour.localEulerAngles.z);

        isGeneratorOn = true;
        redLight.SetActive(false);
        greenLight.SetActive(true);

        lamp.SetActive(true);
        lampMaterial.EnableKeyword("_EMISSION");
        radioScreenMaterial.EnableKeyword("_EMISSION");
        shedLight.SetActive(true);
        shedLightMaterial.EnableKeyword("_EMISSION");
        lightSwitchShed.transform.DOLocalRotate(new Vector3(0, lightSwitchOffY, 0), 0.3f).SetEase(Ease.Linear);
        isShedLightOn = true;

        generatorRunningAS.Play();

        radio.StopAtStart();

        ovenMaterial.DisableKeyword("_EMISSION");
        // Day-one kitchen props are shown and the casserole is hidden, which is the opposite of
        // the Seq6 setup.
        casseroleDay1.SetActive(true);
        knife.SetActive(true);
        board.SetActive(true);
        casserole.gameObject.SetActive(false);

        anemometer.GlowOffInstant();

        woodpileLater.SetActive(true);
        lampMaterial2.SetFloat("_Brightness", 0);
        middleLight.SetActive(false);
        wind.WindSpeed = 20;
        wind.Turbulence = 1f;

        seq8TriggerTurnOffConnorLight.SetActive(true);

        colliderDownstairs.SetActive(true);
        cultCamp.SetActive(true);

        seq8PictureMode.gameObject.SetActive(true);

        // Stops the general ambience before starting the sequence 8 one so the two sources do not
        // play at once.
        GameManager.instance.ambienceAudioSource.Stop();
        GameManager.instance.ambienceSeq8AudioSource.Play();

        // Both conversation flags start as done, so this start skips those dialogue steps.
        seq8ConnorConvo1Done = true;
        seq8ConnorConvo2Done = true;

        GameManager.instance.itemPickUp.BinoInHandFps();

        // Enabled here and in the after-flash start. The cultist and porta-potty starts disable
        // it.
        seq8TriggerMount.SetActive(true);

        foreach (var item in seq8Triggers)
        {
            item.SetActive(true);
        }

        foreach (var item in GameManager.instance.uIManager.notifSystem.list[0].messages)
        {
            item.SetActive(true);
        }

        foreach (var item in GameManager.instance.uIManager.notifSystem.list[1].messages)
        {
            item.SetActive(true);
        }
    }

    /// <summary>
    /// Same baseline as Seq8StartOutside. It also shows the dead camper when that was recorded,
    /// marks the cult as seen and the flash as gone off, and enables the look-at-cultist trigger.
    /// </summary>
    public void Seq8StartAfterFlash()
    {
        seq8Temp = UnityEngine.Random.Range(GameManager.instance.seq1MinTemp, GameManager.instance.seq1MaxTemp);
        seq8Temp *= 10;
        seq8Temp = (int)seq8Temp;
        seq8Temp /= 10;

        seq8Wind = (int)UnityEngine.Random.Range(GameManager.instance.seq1MinWind, GameManager.instance.seq1MaxWind);

        SetTemperatureAtStart(seq8Temp);

        state = State.OutsideUpstairs;

        foreach (var blind in towerSunBlinds)
        {
            blind.CloseAtStart();
        }

        isLocked = false;
        isLightOn = false;
        isDoorOpen = false;

        tubeLight.SetActive(false);

        lightSwitch.transform.DOLocalRotate(new Vector3(0, lightSwitchOffY, 0), 0.3f).SetEase(Ease.Linear);

        GameManager.instance.audioMixer.SetFloat("Ambience", ambienceLevelOutside);

        windInsideVolume = 0.1f;
        windOutsideVolume = 0.25f;
        windTowerAS.volume = windInsideVolume;

        lamp.SetActive(true);
        lampMaterial.EnableKeyword("_EMISSION");
        radioScreenMaterial.EnableKeyword("_EMISSION");

        GameManager.instance.uIManager.controlsText.text = "";

        GameManager.instance.firstPersonController.transform.eulerAngles = new Vector3(0, 17.91f, 0);
        bedMovingCam.enabled = false;
        bedFovZoom.enabled = false;
        playerInBed.transform.localEulerAngles = new Vector3(0, 30, 0);
        bedMovingCam.transform.localEulerAngles = new Vector3(-90, 0, 0);

        bedSideLamp.EnableKeyword("_EMISSION");
        bedSideLampLight.SetActive(true);

        tubeLightMaterial.DisableKeyword("_EMISSION");
        lightSwitchBox.EnableKeyword("_EMISSION");

        fireStove.Play(true);
        fireAS.Play();
        fireLight.SetActive(true);
        isStoveOpen = false;

        GameManager.instance.uIManager.computerManager.taskbar3AM.gameObject.SetActive(true);

        foreach (var item in seq1Subs)
        {
            item.SetActive(false);
        }

        clockArmHour.localEulerAngles = new Vector3(seq2ClockHour, clockArmHour.localEulerAngles.y, clockArmHour.localEulerAngles.z);
        clockArmMinute.localEulerAngles = new Vector3(seq2ClockMinute, clockArmHour.localEulerAngles.y, clockArmHour.localEulerAngles.z);

        isGeneratorOn = true;
        redLight.SetActive(false);
        greenLight.SetActive(true);

        lamp.SetActive(true);
        lampMaterial.EnableKeyword("_EMISSION");
        radioScreenMaterial.EnableKeyword("_EMISSION");
        shedLight.SetActive(true);
        shedLightMaterial.EnableKeyword("_EMISSION");
        lightSwitchShed.transform.DOLocalRotate(new Vector3(0, lightSwitchOffY, 0), 0.3f).SetEase(Ease.Linear);
        isShedLightOn = true;

        generatorRunningAS.Play();

        radio.StopAtStart();

        ovenMaterial.DisableKeyword("_EMISSION");
        casseroleDay1.SetActive(true);
        knife.SetActive(true);
        board.SetActive(true);
        casserole.gameObject.SetActive(false);

        anemometer.GlowOffInstant();

        woodpileLater.SetActive(true);
        lampMaterial2.SetFloat("_Brightness", 0);
        middleLight.SetActive(false);
        wind.WindSpeed = 20;
        wind.Turbulence = 1f;

        seq8TriggerTurnOffConnorLight.SetActive(true);

        colliderDownstairs.SetActive(true);
        cultCamp.SetActive(true);

        // PlayerPrefs.GetInt returns 0 for a missing key, so the body appears only when the value
        // 1 has been stored.
        if (PlayerPrefs.GetInt("CamperDead") == 1)
        {
            deadGuy.SetActive(true);
        }

        seq8PictureMode.gameObject.SetActive(true);

        GameManager.instance.ambienceAudioSource.Stop();
        GameManager.instance.ambienceSeq8AudioSource.Play();

        seq8ConnorConvo1Done = true;
        seq8ConnorConvo2Done = true;

        GameManager.instance.itemPickUp.BinoInHandFps();

        seq8TriggerMount.SetActive(true);

        // Both flags are set before the look-at trigger is enabled, so the trigger starts with the
        // flash already counted as gone off.
        seq8CultSeen = true;
        seq8FlashWentOff = true;
        seq8TriggerLookAtCultist.SetActive(true);

        foreach (var item in seq8Triggers)
        {
            item.SetActive(true);
        }

        foreach (var item in GameManager.instance.uIManager.notifSystem.list[0].messages)
        {
            item.SetActive(true);
        }

        foreach (var item in GameManager.instance.uIManager.notifSystem.list[1].messages)
        {
            item.SetActive(true);
        }
    }

    /// <summary>
    /// Builds on the after-flash setup. It turns off the mount and look-at triggers, places the
    /// cultist at its X waypoint and starts its behaviour there, and opens the downstairs path.
    /// </summary>
    public void Seq8StartCultistAtX()
    {
        seq8Temp = UnityEngine.Random.Range(GameManager.instance.seq1MinTemp, GameManager.instance.seq1MaxTemp);
        seq8Temp *= 10;
        seq8Temp = (int)seq8Temp;
        seq8Temp /= 10;

        seq8Wind = (int)UnityEngine.Random.Range(GameManager.instance.seq1MinWind, GameManager.instance.seq1MaxWind);

        SetTemperatureAtStart(seq8Temp);

        state = State.OutsideUpstairs;

        foreach (var blind in towerSunBlinds)
        {
            blind.CloseAtStart();
        }

        isLocked = false;
        isLightOn = false;
        isDoorOpen = false;

        tubeLight.SetActive(false);

        lightSwitch.transform.DOLocalRotate(new Vector3(0, lightSwitchOffY, 0), 0.3f).SetEase(Ease.Linear);

        GameManager.instance.audioMixer.SetFloat("Ambience", ambienceLevelOutside);

        windInsideVolume = 0.1f;
        windOutsideVolume = 0.25f;
        windTowerAS.volume = windInsideVolume;

        lamp.SetActive(true);
        lampMaterial.EnableKeyword("_EMISSION");
        radioScreenMaterial.EnableKeyword("_EMISSION");

        GameManager.instance.uIManager.controlsText.text = "";

        GameManager.instance.firstPersonController.transform.eulerAngles = new Vector3(0, 17.91f, 0);
        bedMovingCam.enabled = false;
        bedFovZoom.enabled = false;
        playerInBed.transform.localEulerAngles = new Vector3(0, 30, 0);
        bedMovingCam.transform.localEulerAngles = new Vector3(-90, 0, 0);

        bedSideLamp.EnableKeyword("_EMISSION");
        bedSideLampLight.SetActive(true);

        tubeLightMaterial.DisableKeyword("_EMISSION");
        lightSwitchBox.EnableKeyword("_EMISSION");

        fireStove.Play(true);
        fireAS.Play();
        fireLight.SetActive(true);
        isStoveOpen = false;

        GameManager.instance.uIManager.computerManager.taskbar3AM.gameObject.SetActive(true);

        foreach (var item in seq1Subs)
        {
            item.SetActive(false);
        }

        clockArmHour.localEulerAngles = new Vector3(seq2ClockHour, clockArmHour.localEulerAngles.y, clockArmHour.localEulerAngles.z);
        clockArmMinute.localEulerAngles = new Vector3(seq2ClockMinute, clockArmHour.localEulerAngles.y, clockArmHour.localEulerAngles.z);

        isGeneratorOn = true;
        redLight.SetActive(false);
        greenLight.SetActive(true);

        lamp.SetActive(true);
        lampMaterial.EnableKeyword("_EMISSION");
        radioScreenMaterial.EnableKeyword("_EMISSION");
        shedLight.SetActive(true);
        shedLightMaterial.EnableKeyword("_EMISSION");
        lightSwitchShed.transform.DOLocalRotate(new Vector3(0, lightSwitchOffY, 0), 0.3f).SetEase(Ease.Linear);
        isShedLightOn = true;

        generatorRunningAS.Play();

        radio.StopAtStart();

        ovenMaterial.DisableKeyword("_EMISSION");
        casseroleDay1.SetActive(true);
        knife.SetActive(true);
        board.SetActive(true);
        casserole.gameObject.SetActive(false);

        anemometer.GlowOffInstant();

        woodpileLater.SetActive(true);
        lampMaterial2.SetFloat("_Brightness", 0);
        middleLight.SetActive(false);
        wind.WindSpeed = 20;
        wind.Turbulence = 1f;

        seq8TriggerTurnOffConnorLight.SetActive(true);

        // Enabled here as part of the shared baseline, then disabled again near the end of this
        // method, so the downstairs collider ends up inactive.
        colliderDownstairs.SetActive(true);
        cultCamp.SetActive(true);

        if (PlayerPrefs.GetInt("CamperDead") == 1)
        {
            deadGuy.SetActive(true);
        }

        seq8PictureMode.gameObject.SetActive(true);

        GameManager.instance.ambienceAudioSource.Stop();
        GameManager.instance.ambienceSeq8AudioSource.Play();

        seq8ConnorConvo1Done = true;
        seq8ConnorConvo2Done = true;

        GameManager.instance.itemPickUp.BinoInHandFps();

        seq8TriggerMount.SetActive(false);

        seq8CultSeen = true;
        seq8FlashWentOff = true;
        seq8TriggerLookAtCultist.SetActive(false);

        // The cultist is moved before it is activated, so it never appears at its old position.
        // The animator State and isAtX are set before StartAtX runs.
        cultistSeq8.transform.position = cultistSeq8.xWaypoint.position;
        cultistSeq8.gameObject.SetActive(true);
        cultistSeq8.animator.SetInteger("State", 0);
        cultistSeq8.isAtX = true;
        cultistSeq8.HideFlashLight();
        cultistSeq8.StartAtX();

        seq8JumpscareChaseRealise = false;

        seq8LookAtCultistDone = true;
        seq8TriggerJumpScare = false;
        colliderDownstairs.SetActive(false);
        seq8TriggerCulsistDownstairsSounds.SetActive(true);

        foreach (var item in seq8Triggers)
        {
            item.SetActive(true);
        }

        foreach (var item in GameManager.instance.uIManager.notifSystem.list[0].messages)
        {
            item.SetActive(true);
        }

        foreach (var item in GameManager.instance.uIManager.notifSystem.list[1].messages)
        {
            item.SetActive(true);
        }
    }

    /// <summary>
    /// Builds on the cultist setup, but starts downstairs with the cultist at the porta-potty start
    /// point and the player hidden inside. It also turns on running sound triggers and sets sprint
    /// tuning.
    /// </summary>
    public void Seq8StartPortaPotty()
    {
        seq8Temp = UnityEngine.Random.Range(GameManager.instance.seq1MinTemp, GameManager.instance.seq1MaxTemp);
        seq8Temp *= 10;
        seq8Temp = (int)seq8Temp;
        seq8Temp /= 10;

        seq8Wind = (int)UnityEngine.Random.Range(GameManager.instance.seq1MinWind, GameManager.instance.seq1MaxWind);

        SetTemperatureAtStart(seq8Temp);

        // Unlike the other Seq8 starts, this sets OutsideDownstairs directly.
        state = State.OutsideDownstairs;

        foreach (var blind in towerSunBlinds)
        {
            blind.CloseAtStart();
        }

        isLocked = false;
        isLightOn = false;
        isDoorOpen = false;

        tubeLight.SetActive(false);

        lightSwitch.transform.DOLocalRotate(new Vector3(0, lightSwitchOffY, 0), 0.3f).SetEase(Ease.Linear);

        GameManager.instance.audioMixer.SetFloat("Ambience", ambienceLevelOutside);

        windInsideVolume = 0.1f;
        windOutsideVolume = 0.25f;
        windTowerAS.volume = windInsideVolume;

        lamp.SetActive(true);
        lampMaterial.EnableKeyword("_EMISSION");
        radioScreenMaterial.EnableKeyword("_EMISSION");

        GameManager.instance.uIManager.controlsText.text = "";

        GameManager.instance.firstPersonController.transform.eulerAngles = new Vector3(0, 17.91f, 0);
        bedMovingCam.enabled = false;
        bedFovZoom.enabled = false;
        playerInBed.transform.localEulerAngles = new Vector3(0, 30, 0);
        bedMovingCam.transform.localEulerAngles = new Vector3(-90, 0, 0);

        bedSideLamp.EnableKeyword("_EMISSION");
        bedSideLampLight.SetActive(true);

        tubeLightMaterial.DisableKeyword("_EMISSION");
        lightSwitchBox.EnableKeyword("_EMISSION");

        fireStove.Play(true);
        fireAS.Play();
        fireLight.SetActive(true);
        isStoveOpen = false;

        GameManager.instance.uIManager.computerManager.taskbar3AM.gameObject.SetActive(true);

        foreach (var item in seq1Subs)
        {
            item.SetActive(false);
        }

        clockArmHour.localEulerAngles = new Vector3(seq2ClockHour, clockArmHour.localEulerAngles.y, clockArmHour.localEulerAngles.z);
        clockArmMinute.localEulerAngles = new Vector3(seq2ClockMinute, clockArmHour.localEulerAngles.y, clockArmHour.localEulerAngles.z);

        isGeneratorOn = true;
        redLight.SetActive(false);
        greenLight.SetActive(true);

        lamp.SetActive(true);
        lampMaterial.EnableKeyword("_EMISSION");
        radioScreenMaterial.EnableKeyword("_EMISSION");
        shedLight.SetActive(true);
        shedLightMaterial.EnableKeyword("_EMISSION");
        lightSwitchShed.transform.DOLocalRotate(new Vector3(0, lightSwitchOffY, 0), 0.3f).SetEase(Ease.Linear);
        isShedLightOn = true;

        generatorRunningAS.Play();

        radio.StopAtStart();

        ovenMaterial.DisableKeyword("_EMISSION");
        casseroleDay1.SetActive(true);
        knife.SetActive(true);
        board.SetActive(true);
        casserole.gameObject.SetActive(false);

        anemometer.GlowOffInstant();

        woodpileLater.SetActive(true);
        lampMaterial2.SetFloat("_Brightness", 0);
        middleLight.SetActive(false);
        wind.WindSpeed = 20;
        wind.Turbulence = 1f;

        seq8TriggerTurnOffConnorLight.SetActive(true);

        colliderDownstairs.SetActive(true);
        cultCamp.SetActive(true);

        if (PlayerPrefs.GetInt("CamperDead") == 1)
        {
            deadGuy.SetActive(true);
        }

        seq8PictureMode.gameObject.SetActive(true);

        GameManager.instance.ambienceAudioSource.Stop();
        GameManager.instance.ambienceSeq8AudioSource.Play();

        seq8ConnorConvo1Done = true;
        seq8ConnorConvo2Done = true;

        GameManager.instance.itemPickUp.BinoInHandFps();

        seq8TriggerMount.SetActive(false);

        seq8CultSeen = true;
        seq8FlashWentOff = true;
        seq8TriggerLookAtCultist.SetActive(false);

        cultistSeq8.transform.position = cultistSeq8.portaPottyStartPos.position;
        cultistSeq8.gameObject.SetActive(true);
        // This start uses animator State 10, where the X start uses 0, and calls GoToJ1 in place
        // of StartAtX.
        cultistSeq8.animator.SetInteger("State", 10);
        cultistSeq8.HideFlashLight();
        cultistSeq8.GoToJ1();
        seq8JumpscareChaseRealise = false;

        seq8LookAtCultistDone = true;
        seq8TriggerJumpScare = false;
        colliderDownstairs.SetActive(false);

        // StartCoroutine runs waitRelease at once up to its first yield. So that first part sees
        // wait and playerHiddenInside as they were before this call, and only code after its first
        // yield sees the true values set below.
        StartCoroutine(portaPotty.waitRelease(true));
        portaPotty.wait = true;
        portaPotty.playerHiddenInside = true;
        seq8TriggerCulsistDownstairsSounds.SetActive(true);

        foreach (var item in runningSoundTriggers)
        {
            item.SetActive(true);
        }

        // Sets sprint speed 3 on every ground type and on the controller itself. The extra write
        // to index 3 throws if there are fewer than four ground types.
        foreach (var item in GameManager.instance.firstPersonController.GroundTypes)
        {
            item.sprintSpeed = 3f;
        }

        GameManager.instance.firstPersonController.GroundTypes[3].sprintSpeed = 3f;
        GameManager.instance.firstPersonController.sprintSpeed = 3f;

        // Sprint head-bob speed and amount are set together with the sprint speed above.
        GameManager.instance.firstPersonController.sprintBobSpeed = 20f;
        GameManager.instance.firstPersonController.sprintBobAmount = 0.03f;

        foreach (var item in seq8Triggers)
        {
            item.SetActive(true);
        }

        foreach (var item in GameManager.instance.uIManager.notifSystem.list[0].messages)
        {
            item.SetActive(true);
        }

        foreach (var item in GameManager.instance.uIManager.notifSystem.list[1].messages)
        {
            item.SetActive(true);
        }
    }

    /// <summary>
    /// Coroutine that shows the oven subtitle for five seconds, then shows the report reminder only
    /// if the sequence 4 report is still not done.
    /// </summary>
    IEnumerator OvenLockedSubs()
    {
        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "CheckingOven"), 5f);
        // The wait matches the five-second display time, so the second subtitle cannot replace the
        // first while it is still showing.
        yield return new WaitForSeconds(5f);

        // The flag is read after the wait, so a report finished during those five seconds
        // suppresses the reminder.
        if (!seq4ReportDone)
        {
            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "ReportMeantime"), 5f);
        }
    }
}
