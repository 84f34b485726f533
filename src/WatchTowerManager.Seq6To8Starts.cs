/*
 * Puts the watch tower scene straight into the opening state of sequence 6, 7 or 8, overwriting
 * whatever earlier play left behind. Each method rolls a temperature cut to one decimal and a wind
 * value, then places the player (binoculars, computer or bed). It then sets lights, generator,
 * stove, food props, audio, fog, skybox and triggers. Each ends with the shared resets
 * (ResetComputer, ResetObjects, FloodLightsBackOn) and re-shows every message in the first two
 * notification lists. Several fields set here persist for later code: state, woodInStove,
 * canGetUpFromChair, seqPeed and, in Seq7Start and Seq8Start, the inside and outside wind volumes.
 */
using UnityEngine;
using Yarn.Unity;
using DG.Tweening;
using UnityEngine.SceneManagement;
using EasyRoads3Dv3;
using TMPro;
using UnityEngine.UI;

public partial class WatchTowerManager : MonoBehaviour
{
    public void Seq6Start()
    {
        // The roll is inclusive of both float bounds; multiplying by 10, casting to int and
        // dividing by 10 truncates to one decimal, e.g. 56.78 → 567.8 → 567 → 56.7.
        seq6Temp = Random.Range(54f, 59f);
        seq6Temp *= 10f;
        seq6Temp = (int)seq6Temp;
        seq6Temp /= 10f;

        // The int overload of Random.Range excludes its upper bound, so the wind is 23 to 27.
        seq6Wind = Random.Range(23, 28);

        SetTemperatureAtStart(seq6Temp);

        wind.WindSpeed = 120f;

        state = State.OutsideUpstairs;

        foreach (TowerSunBlind sun in towerSunBlinds)
        {
            sun.OpenAtStart();
        }

        // Every blind in this list needs a BoxCollider, or GetComponent returns null and the loop
        // throws; with the collider off, collider-based interaction can no longer reach the blind.
        foreach (TowerSunBlind sun in towerSunBlindsSeq6Close)
        {
            sun.CloseAtStart();
            sun.GetComponent<BoxCollider>().enabled = false;
        }

        osborneFireFinder.tag = "Untagged";

        isLocked = false;
        isLightOn = true;
        isDoorOpen = false;
        // The door is tweened over 0.5 s rather than snapped, so it is still moving briefly after
        // this method returns.
        door.transform.DOLocalRotate(new Vector3(-90, 0, closeZ), 0.5f);

        middleLight.SetActive(true);
        tubeLight.SetActive(true);
        GameManager.instance.audioMixer.SetFloat("Ambience", ambienceLevelOutside);
        windTowerAS.volume = windOutsideVolume;
        lightSwitchBox.DisableKeyword("_EMISSION");
        lamp.SetActive(true);
        // Lamp emission is turned off here but re-enabled further down in the generator block; the
        // later call decides the final state.
        lampMaterial.DisableKeyword("_EMISSION");
        lampMaterial2.SetFloat("_Brightness", 3.23f);
        radioScreenMaterial.EnableKeyword("_EMISSION");
        GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "Seq6BinoUse");
        lightSwitch.transform.DOLocalRotate(new Vector3(0, lightSwitchOnY, 0), 0.3f);
        otherTower.material = otherTowerOn;
        tubeLightMaterial.EnableKeyword("_EMISSION");

        ResetStove();
        isStoveOpen = false;

        GameManager.instance.uIManager.computerManager.taskbar7PM.gameObject.SetActive(true);
        foreach (GameObject obj in seq1Subs)
        {
            obj.SetActive(false);
        }

        // The clock hands are set by their X rotation to fixed angles for this sequence's time of
        // day.
        clockArmHour.localEulerAngles = new Vector3(17.1000061f, clockArmHour.localEulerAngles.y, clockArmHour.localEulerAngles.z);
        clockArmMinute.localEulerAngles = new Vector3(67.9f, clockArmHour.localEulerAngles.y, clockArmHour.localEulerAngles.z);

        // The player is moved and faced first, then the walking controller is deactivated and the
        // binocular rig shown, so the sequence opens looking through binoculars.
        GameManager.instance.playerFP.transform.position = seq6FpsPosition.position;
        GameManager.instance.playerFP.transform.localEulerAngles = new Vector3(0, 180, 0);
        GameManager.instance.firstPersonController.gameObject.SetActive(false);
        playerBino.SetActive(true);

        // Generator running: green indicator on, red off, shed light on with its switch at its on
        // angle, and the running loop playing.
        isGeneratorOn = true;
        redLight.SetActive(false);
        greenLight.SetActive(true);
        lamp.SetActive(true);
        lampMaterial.EnableKeyword("_EMISSION");
        TurnOffRadioLight();
        shedLight.SetActive(true);
        shedLightMaterial.EnableKeyword("_EMISSION");
        lightSwitchShed.transform.DOLocalRotate(new Vector3(0, 6.825f, 0), 0.3f);
        isShedLightOn = true;
        generatorRunningAS.Play();

        GameManager.instance.uIManager.screenSpaceUI.SetActive(false);
        GameManager.instance.uIManager.objectsParent.SetActive(false);

        ovenMaterial.DisableKeyword("_EMISSION");
        knife.SetActive(false);
        board.SetActive(false);

        GameManager.instance.watchTowerManager.reportDone = false;

        anemometer.GlowOffInstant();

        flarePS.gameObject.SetActive(true);
        flareAS.gameObject.SetActive(true);

        cheese.SetActive(false);
        pasta.SetActive(false);
        pepperoni.SetActive(false);
        sauce.SetActive(false);
        tomato.SetActive(false);

        // The wood storage collider is disabled here and re-enabled further down, so its net state
        // is enabled.
        woodStorage.GetComponent<BoxCollider>().enabled = false;
        casseroleDay1.SetActive(false);
        knife.SetActive(false);
        board.SetActive(false);

        // The casserole is parented into the fridge with zero local position and rotation, then
        // marked half eaten and cold.
        casserole.transform.parent = casseroleParentInsideFridge;
        casserole.transform.localPosition = Vector3.zero;
        casserole.transform.localEulerAngles = Vector3.zero;
        casserole.HalfEaten();
        casserole.isCold = true;

        // A kinematic body keeps physics from moving the casserole out of its fridge slot; the
        // null check lets a casserole without a Rigidbody pass.
        if (casserole.GetComponent<Rigidbody>() != null)
        {
            casserole.GetComponent<Rigidbody>().isKinematic = true;
        }

        casserole.gameObject.SetActive(true);

        GameManager.instance.firstPersonController.crouchHeight = 1.5f;
        GameManager.instance.firstPersonController.crouchingCenter.y = 0.15f;

        woodStorage.GetComponent<BoxCollider>().enabled = true;
        canPickUpWood = true;

        foreach (GameObject g in seq6Triggers)
        {
            g.SetActive(true);
        }

        GameManager.instance.uIManager.computerManager.defaultScreen.SetActive(true);
        GameManager.instance.uIManager.computerManager.screen.SetActive(false);

        lightSeq5.SetActive(false);

        seq5CultistGoneTrigger.SetActive(false);
        seq5CultistDisableTrigger.SetActive(false);

        // PlayerPrefs stores this flag on disk, so it survives the session and any later reads see
        // 1.
        PlayerPrefs.SetInt("LostHiker", 1);

        // Stops every listed sound left over from the sequence 5 content so none carries into this
        // start.
        whistlingAS.Stop();
        seq5PainoAS.Stop();
        ambLoopAS.Stop();
        harpAS.Stop();
        scaryViolinAS.Stop();
        hauntingAS.Stop();
        glitchBeforeQuitAS.Stop();
        knifeStabAS.Stop();
        guyScreamAS.Stop();
        lowDeepAS.Stop();
        heartBeatAS.Stop();
        radio.StopAtStart();

        skullParent.SetActive(false);

        GameManager.instance.ambienceAudioSource.Play();
        GameManager.instance.ambienceSeq5AudioSource.Stop();

        gas.ClearPS();

        GameManager.instance.uIManager.computerManager.ResetComputer();

        ResetObjects();
        GameManager.instance.itemPickUp.BinoInHand();

        FloodLightsBackOn();

        // Requires notifSystem.list to hold at least two entries; every message object in each is
        // reactivated.
        foreach (GameObject g in GameManager.instance.uIManager.notifSystem.list[0].messages)
        {
            g.SetActive(true);
        }
        foreach (GameObject g in GameManager.instance.uIManager.notifSystem.list[1].messages)
        {
            g.SetActive(true);
        }

        seqPeed = false;

        // Unlike Seq7Start and Seq8Start, the stove starts cold: no wood, no fire sound or light,
        // door closed and woodCheck off.
        woodInStove = false;
        fireStove.Stop(true);
        fireAS.Stop();
        fireLight.SetActive(false);

        fireLit = false;
        gasOnWood = false;
        stoveDoor.transform.DOLocalRotate(new Vector3(-90, 0, 0), 0.5f);
        woodCheck.enabled = false;
        isStoveOpen = false;

        // Restores the default fog and skybox, undoing the rain look that Seq7Start applies.
        RenderSettings.fogColor = defaultFogColor;
        RenderSettings.fogDensity = defaultFogDensity;
        RenderSettings.skybox = defaultSkybox;

        seq6DownstairsBlocker.SetActive(true);

        canGetUpFromChair = true;
    }

    public void Seq7Start()
    {
        // Among these three methods, only this one assigns seq.
        seq = Seq.Seq7;

        // Same one-decimal truncation as sequence 6; the wind roll below gives 21 to 27 because
        // the int upper bound is excluded.
        seq7Temp = Random.Range(54f, 59f);
        seq7Temp *= 10f;
        seq7Temp = (int)seq7Temp;
        seq7Temp /= 10f;

        seq7Wind = Random.Range(21, 28);

        SetTemperatureAtStart(seq7Temp);

        // Starts seated and inside, so the inside ambience level and inside wind volume are used.
        state = State.OnChair;

        foreach (TowerSunBlind sun in towerSunBlinds)
        {
            sun.OpenAtStart();
        }

        osborneFireFinder.tag = "Untagged";

        isLocked = false;
        isLightOn = true;
        isDoorOpen = false;
        door.transform.DOLocalRotate(new Vector3(-90, 0, closeZ), 0.5f);

        middleLight.SetActive(true);
        tubeLight.SetActive(true);
        GameManager.instance.audioMixer.SetFloat("Ambience", ambienceLevelInside);
        windTowerAS.volume = windInsideVolume;
        lightSwitchBox.DisableKeyword("_EMISSION");
        lamp.SetActive(true);
        lampMaterial.DisableKeyword("_EMISSION");
        lampMaterial2.SetFloat("_Brightness", 3.23f);
        radioScreenMaterial.EnableKeyword("_EMISSION");
        lightSwitch.transform.DOLocalRotate(new Vector3(0, lightSwitchOnY, 0), 0.3f);
        otherTower.material = otherTowerOn;
        tubeLightMaterial.EnableKeyword("_EMISSION");

        // The stove starts lit, matching woodInStove = true at the end.
        fireStove.Play(true);
        fireAS.Play();
        fireLight.SetActive(true);
        isStoveOpen = false;

        GameManager.instance.uIManager.computerManager.taskbar7PM.gameObject.SetActive(true);
        foreach (GameObject obj in seq1Subs)
        {
            obj.SetActive(false);
        }

        isGeneratorOn = true;
        redLight.SetActive(false);
        greenLight.SetActive(true);
        lamp.SetActive(true);
        lampMaterial.EnableKeyword("_EMISSION");
        shedLight.SetActive(true);
        shedLightMaterial.EnableKeyword("_EMISSION");
        lightSwitchShed.transform.DOLocalRotate(new Vector3(0, 6.825f, 0), 0.3f);
        isShedLightOn = true;
        generatorRunningAS.Play();

        GameManager.instance.uIManager.screenSpaceUI.SetActive(false);
        GameManager.instance.uIManager.objectsParent.SetActive(false);

        ovenMaterial.DisableKeyword("_EMISSION");
        // casseroleDay1 is shown and the fridge casserole hidden, the reverse of Seq6Start.
        casseroleDay1.SetActive(true);
        knife.SetActive(false);
        board.SetActive(false);
        casserole.gameObject.SetActive(false);

        anemometer.GlowOffInstant();

        // Collider toggled off then on in one frame; net result is enabled.
        woodStorage.GetComponent<BoxCollider>().enabled = false;
        casseroleDay1.SetActive(true);
        woodStorage.GetComponent<BoxCollider>().enabled = true;
        canPickUpWood = true;

        // Rain, a denser fixed fog of 0.01 and the sequence 7 skybox give the storm look;
        // Seq8Start later turns both rain objects off and restores the defaults.
        rainPrefab.SetActive(true);

        RenderSettings.fogColor = seq7FogColor;
        RenderSettings.fogDensity = 0.01f;
        RenderSettings.skybox = seq7SkyBox;

        rainEffect.enabled = true;

        clockArmHour.localEulerAngles = new Vector3(-4.899994f, clockArmHour.localEulerAngles.y, clockArmHour.localEulerAngles.z);
        clockArmMinute.localEulerAngles = new Vector3(162.9f, clockArmHour.localEulerAngles.y, clockArmHour.localEulerAngles.z);

        // The walking player object is moved and then hidden; the seated computer rig is what the
        // player sees.
        GameManager.instance.playerFP.transform.position = seq7PlayerPosition.position;
        GameManager.instance.playerFP.transform.localEulerAngles = new Vector3(0, 180, 0);
        GameManager.instance.playerFP.gameObject.SetActive(false);
        GameManager.instance.watchTowerManager.playerOnComputer.SetActive(true);

        Seq7DrenchedSubTrigger.SetActive(true);

        woodpileLater.SetActive(true);

        fridgeRunningAS.Stop();

        windAS.clip = seq7WindAudioClip;

        // These fields are overwritten, so any later code reading the inside or outside wind
        // volume gets 0.2 and 1 until another start method sets them.
        windInsideVolume = 0.2f;
        windOutsideVolume = 1f;
        windTowerAS.volume = windInsideVolume;

        wind.WindSpeed = 120f;
        wind.Turbulence = 1f;

        GameManager.instance.uIManager.computerManager.defaultScreen.SetActive(true);
        GameManager.instance.uIManager.computerManager.screen.SetActive(false);

        PlayerPrefs.SetInt("Abandoned", 1);
        radio.StopAtStart();

        // Turns off the sequence 6 triggers that Seq6Start enables.
        foreach (GameObject g in seq6Triggers)
        {
            g.SetActive(false);
        }

        // With its collider off, the computer cannot be interacted with through collider hits;
        // Seq8Start turns it back on.
        computer.GetComponent<BoxCollider>().enabled = false;
        gas.ClearPS();

        GameManager.instance.uIManager.computerManager.ResetComputer();

        ResetObjects();

        FloodLightsBackOn();

        suppliesBox.SetActive(false);

        foreach (GameObject g in GameManager.instance.uIManager.notifSystem.list[0].messages)
        {
            g.SetActive(true);
        }
        foreach (GameObject g in GameManager.instance.uIManager.notifSystem.list[1].messages)
        {
            g.SetActive(true);
        }

        cheese.SetActive(false);
        pasta.SetActive(false);
        pepperoni.SetActive(false);
        sauce.SetActive(false);
        tomato.SetActive(false);

        seqPeed = false;

        woodInStove = true;

        // The player cannot leave the chair when this sequence starts.
        canGetUpFromChair = false;

        GameManager.instance.uIManager.controlsText.text = "";
    }

    public void Seq8Start()
    {
        // The temperature uses the sequence 1 bounds from GameManager with the same truncation to
        // one decimal.
        seq8Temp = Random.Range(GameManager.instance.seq1MinTemp, GameManager.instance.seq1MaxTemp);
        seq8Temp *= 10f;
        seq8Temp = (int)seq8Temp;
        seq8Temp /= 10f;

        // The cast drops any fractional part of the roll.
        seq8Wind = (int)Random.Range(GameManager.instance.seq1MinWind, GameManager.instance.seq1MaxWind);

        SetTemperatureAtStart(seq8Temp);

        // Starts in bed at night: blinds closed, tower light off and its switch rotated to the off
        // angle.
        state = State.InBed;

        foreach (TowerSunBlind sun in towerSunBlinds)
        {
            sun.CloseAtStart();
        }

        osborneFireFinder.tag = "Untagged";

        isLocked = false;
        isLightOn = false;
        isDoorOpen = false;
        door.transform.DOLocalRotate(new Vector3(-90, 0, closeZ), 0.5f);

        tubeLight.SetActive(false);
        lightSwitch.transform.DOLocalRotate(new Vector3(0, lightSwitchOffY, 0), 0.3f);
        GameManager.instance.audioMixer.SetFloat("Ambience", ambienceLevelInside);
        // Quieter wind than sequence 7; these field values persist for later readers.
        windInsideVolume = 0.1f;
        windOutsideVolume = 0.25f;
        windTowerAS.volume = windInsideVolume;

        // The walking controller is hidden and the bed rig shown; the camera pose and the disabled
        // bed camera movement and zoom set its opening view.
        GameManager.instance.firstPersonController.gameObject.SetActive(false);
        playerInBed.SetActive(true);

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

        // With the tube light off, its material loses emission and the light switch box glows, the
        // opposite of Seq6Start and Seq7Start.
        tubeLightMaterial.DisableKeyword("_EMISSION");
        lightSwitchBox.EnableKeyword("_EMISSION");

        fireStove.Play(true);
        fireAS.Play();
        fireLight.SetActive(true);
        isStoveOpen = false;

        GameManager.instance.uIManager.computerManager.taskbar3AM.gameObject.SetActive(true);
        foreach (GameObject obj in seq1Subs)
        {
            obj.SetActive(false);
        }

        // The clock reuses the sequence 2 hand angles.
        clockArmHour.localEulerAngles = new Vector3(seq2ClockHour, clockArmHour.localEulerAngles.y, clockArmHour.localEulerAngles.z);
        clockArmMinute.localEulerAngles = new Vector3(seq2ClockMinute, clockArmHour.localEulerAngles.y, clockArmHour.localEulerAngles.z);

        isGeneratorOn = true;
        redLight.SetActive(false);
        greenLight.SetActive(true);
        lamp.SetActive(true);
        lampMaterial.EnableKeyword("_EMISSION");
        TurnOffRadioLight();
        shedLight.SetActive(true);
        shedLightMaterial.EnableKeyword("_EMISSION");
        lightSwitchShed.transform.DOLocalRotate(new Vector3(0, 6.825f, 0), 0.3f);
        isShedLightOn = true;
        generatorRunningAS.Play();

        radio.StopAtStart();

        ovenMaterial.DisableKeyword("_EMISSION");
        casseroleDay1.SetActive(true);
        // Knife and board are visible here, while both earlier starts hide them.
        knife.SetActive(true);
        board.SetActive(true);
        casserole.gameObject.SetActive(false);

        anemometer.GlowOffInstant();

        woodpileLater.SetActive(true);

        // Lamp brightness 0 and middle light off leave the bedside lamp as the main interior
        // light.
        lampMaterial2.SetFloat("_Brightness", 0);
        middleLight.SetActive(false);

        // The wind speed drops to 20 from the 120 used by the other two starts.
        wind.WindSpeed = 20f;
        wind.Turbulence = 1f;

        seq8TriggerTurnOffConnorLight.SetActive(true);
        colliderDownstairs.SetActive(true);
        cultCamp.SetActive(true);

        // The dead body appears only if a stored value of 1 exists; with no key the default 0
        // leaves deadGuy untouched.
        if(PlayerPrefs.GetInt("CamperDead", 0) == 1)
        {
            deadGuy.SetActive(true);
        }

        seq8PictureMode.gameObject.SetActive(true);

        // Swaps the general ambience loop for the sequence 8 loop.
        GameManager.instance.ambienceAudioSource.Stop();
        GameManager.instance.ambienceSeq8AudioSource.Play();

        seq8TriggerMount.SetActive(true);

        foreach (GameObject g in seq8Triggers)
        {
            g.SetActive(true);
        }

        rainPrefab.SetActive(false);
        rainEffect.enabled = false;
        RenderSettings.fogColor = defaultFogColor;
        RenderSettings.fogDensity = defaultFogDensity;
        RenderSettings.skybox = defaultSkybox;

        // Depends on TestingWatchTower.instance being set; the hidden walking player is parked at
        // the bed position.
        GameManager.instance.playerFP.transform.position = TestingWatchTower.instance.playerBed.transform.position;

        // Both computer screens start off, unlike the other starts, which show the default screen.
        GameManager.instance.uIManager.computerManager.defaultScreen.SetActive(false);
        GameManager.instance.uIManager.computerManager.screen.SetActive(false);

        lightSeq5.SetActive(true);
        // Re-enables the computer collider that Seq7Start disabled.
        computer.GetComponent<BoxCollider>().enabled = true;
        gas.ClearPS();

        GameManager.instance.uIManager.computerManager.ResetComputer();

        ResetObjects();
        FloodLightsBackOn();

        foreach (GameObject g in GameManager.instance.uIManager.notifSystem.list[0].messages)
        {
            g.SetActive(true);
        }
        foreach (GameObject g in GameManager.instance.uIManager.notifSystem.list[1].messages)
        {
            g.SetActive(true);
        }

        cheese.SetActive(false);
        pasta.SetActive(false);
        pepperoni.SetActive(false);
        sauce.SetActive(false);
        tomato.SetActive(false);

        seqPeed = false;
        woodInStove = true;
        canGetUpFromChair = true;
    }
}
