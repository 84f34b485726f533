using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.Audio;
using UnityEngine.Video;
using Yarn.Unity;
#if UNITY_STANDALONE
using Steamworks;
#endif
using TMPro;
using EasyButtons;
using cakeslice;
using CW.Common;
using UltimateDoorBreacher;
using UnityStandardAssets.ImageEffects;
using Cubra.CreatureSystem;
using ShadowCasterDemo;

public partial class WatchTowerManager : MonoBehaviour
{

    #region Radio needs synchronization

    //when the conversation ends and we want to turn the radio off
    public void TurnOffRadioLight()
    {
        radioLight.SetActive(false);
        radioLightMaterial.DisableKeyword("_EMISSION");
        radioLightOn = false;
    }

    //when the picking of a tape starts, and we want the light to start blinking
    public void RadioLightStartBlinking()
    {
        isRadioBlinking = true;
        blinkingTimer = 0;
        blink1once = true;
        blink2once = true;
        blink3once = true;
        blink4once = true;

        radioBeepAS.Play();
    }

    public void RadioLightStopBlinking()
    {
        isRadioBlinking = false;
        blinkingTimer = 0;
        blink1once = true;
        blink2once = true;
        blink3once = true;
        blink4once = true;

        radioBeepAS.Play();
    }

    #endregion

    #region General
    public void LightFireInStove()
    {
        
        fireStove.Play(true);
        fireAS.Play();
        fireLit = true;
        fireLight.SetActive(true);
        if (seq == Seq.Seq1)
        {
            StartCoroutine(TriggerStandUpConvo2());
        }
        else if (seq == Seq.Seq4)
        {
            seq4FireLit = true;
        }
        else if (seq == Seq.Seq6)
        {
            seq6FireLit = true;
            StartCoroutine(TriggerSeq6StandUpConvoConnor());
        }
    }
    public IEnumerator TriggerStandUpConvo2()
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

        StandUpConvo2();
        askAboutReport = true;
    }
    public void SetTemperatureAtStart(float temp)
    {
        thermometerRedLine.localScale = new Vector3(100, 100, (zScaleValueAt100 - zScaleValueAt0) * (temp - 0) / (100 - 0) + zScaleValueAt0);
    }
    public bool AllBlindsClosed()
    {
        foreach(TowerSunBlind t in towerSunBlinds)
        {
            if (t.isOpen)
            {
                return false;
            }
        }
        return true;
    }
    public void PeeTriggerEnter()
    {
        if (peed) return;
        GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "SpacePee");
        
        inPeeTrigger = true;
    }
    public void PeeTriggerExit()
    {
        if (peed) return;
        GameManager.instance.uIManager.controlsText.text = "";
        
        inPeeTrigger = false;
    }
    public void WolfSoundAndLight()
    {
        if (peed && !WolfAndLightDone)
        {
            WolfAndLightDone = true;
            StartCoroutine(_WolfSoundAndLight());
            WolfAndLightTrigger.SetActive(false);
        }
        
    }
    public IEnumerator _WolfSoundAndLight()
    {
        wolfHowlAS.Play();

        yield return new WaitForSeconds(3f);
        bool lookingAtLight = false;
        while(!lookingAtLight)
        {
            Vector3 viewPos = GameManager.instance.fpCamera.WorldToViewportPoint(badGuy.transform.position);
            if (viewPos.x > 0f && viewPos.x < 1f && viewPos.y > 0f && viewPos.y < 1f && viewPos.z > 0)
            {
                lookingAtLight = true;
            }
            else
            {
                lookingAtLight = false;
            }

            if(badGuy.movedToAway)
            {
                lookingAtLight = true;
            }
            yield return null;
        }
        
        if(!badGuy.movedToAway)badGuyFlashLight.SetActive(true);
        yield return new WaitForSeconds(3.5f);
        if (!badGuy.movedToAway) badGuyFlashLight.SetActive(false);
    }
    public void PhoneClosedSub()
    {
        if(!phoneClosedFirstTime && seq == Seq.Seq1)
        {
            phoneClosedFirstTime = true;
            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "NoReception"));
        }
    }
    public void InsideShack()
    {
        insideShack = true;
       
        if(seq != Seq.Seq6)
        {
            GameManager.instance.audioMixer.SetFloat("Ambience", ambienceLevelInside);
        }
        else
        {
            if(!seq6FoodEaten || !seq6ReportDone || seq6BadGuyJumpscareDone)
            {
                GameManager.instance.audioMixer.SetFloat("Ambience", ambienceLevelInside);
            }
        }
    }
    public void OutsideShack()
    {
        
        if (seq != Seq.Seq6)
        {
            GameManager.instance.audioMixer.SetFloat("Ambience", ambienceLevelOutside);
        }
        else
        {
            if (!seq6FoodEaten || !seq6ReportDone || seq6BadGuyJumpscareDone)
            {
                GameManager.instance.audioMixer.SetFloat("Ambience", ambienceLevelOutside);
            }
        }
    }
    public void FadeToNextScene()
    {
        if(seq == Seq.Seq3 && seq3CheckCampersDone && !GameManager.instance.itemPickUp.inHandSpray)
        {
            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "BearSpray"));
        }
        else
        {
            if (GameManager.instance.itemPickUp.inHandFlashlight)
            {
                PlayerPrefs.SetInt("InHandFlashlight", 1);
            }
            else
                PlayerPrefs.SetInt("InHandFlashlight", 0);
            GameManager.instance.uIManager.FadeOut("Camping");
        }
    }
    public void StartGeneratorAtStart()
    {
        isGeneratorOn = true;
        redLight.SetActive(false);
        greenLight.SetActive(true);
        shedLight.SetActive(true);
        shedLightMaterial.EnableKeyword("_EMISSION");
        lightSwitchShed.transform.DOLocalRotate(new Vector3(0, 6.825f, 0), 0.3f);
        isShedLightOn = true;
        generatorRunningAS.Play();
    }
    public void ResetStove()
    {
        wood.SetActive(false);
        if(woodPrevSeq!=null) woodPrevSeq.SetActive(false);
        woodpileLater.SetActive(false);
        fireAS.Stop();
        fireLight.SetActive(false);
        fireStove.Stop(true);
    }
    public void ResetObjects()
    {
        GameManager.instance.itemPickUp.inHand = false;
        if (GameManager.instance.itemPickUp.flashLightItem != null)
        {
            GameManager.instance.itemPickUp.flashLightItem.transform.parent = null;
            GameManager.instance.itemPickUp.flashLightItem.transform.position = flashLightPosition.transform.position;
            GameManager.instance.itemPickUp.flashLight.TurnFlashlightOff();
            GameManager.instance.itemPickUp.flashLight.inHand = false;
            GameManager.instance.itemPickUp.flashLightItem = null;
            GameManager.instance.itemPickUp.flashLight = null;
            GameManager.instance.itemPickUp.inHandFlashlight = false;
        }
        if (GameManager.instance.itemPickUp.bag != null)
        {
            GameManager.instance.itemPickUp.bag.transform.parent = null;
            GameManager.instance.itemPickUp.bag.transform.position = bagPosition.transform.position;
            GameManager.instance.itemPickUp.bag = null;
            GameManager.instance.itemPickUp.inHandBag = false;
        }

        if (GameManager.instance.itemPickUp.compass != null)
        {
            GameManager.instance.itemPickUp.compass.transform.parent = null;
            GameManager.instance.itemPickUp.compass.transform.position = compassPosition.transform.position;
            GameManager.instance.itemPickUp.compass.transform.localRotation = compassPosition.transform.localRotation;
            GameManager.instance.itemPickUp.compass = null;
            GameManager.instance.itemPickUp.inHandCompass = false;
        }

        if (GameManager.instance.itemPickUp.anemometer)
        {
            GameManager.instance.itemPickUp.anemometer.transform.parent = null;
            GameManager.instance.itemPickUp.anemometer.transform.position = anemometerPosition.transform.position;
            GameManager.instance.itemPickUp.anemometer.transform.localRotation = anemometerPosition.transform.localRotation;
            GameManager.instance.itemPickUp.anemometer = null;
            GameManager.instance.itemPickUp.inHandAnemometer = false;
        }

        if (GameManager.instance.itemPickUp.binocularsModel && seq != Seq.Seq6)
        {
            GameManager.instance.itemPickUp.binocularsModel.transform.parent = null;
            GameManager.instance.itemPickUp.binocularsModel.transform.position = binoPosition.transform.position;
            GameManager.instance.itemPickUp.binocularsModel.transform.localRotation = binoPosition.transform.localRotation;
            GameManager.instance.itemPickUp.binocularsModel = null;
            GameManager.instance.itemPickUp.inHandBinoculars = false;
        }

        gas.transform.parent = null;
        gas.transform.position = gasPosition.transform.position;
        gas.transform.localRotation = gasPosition.transform.localRotation;
        GameManager.instance.itemPickUp.inHandGas = false;

        if (GameManager.instance.itemPickUp.matchBox)
        {
            GameManager.instance.itemPickUp.matchBox.transform.parent = null;
            GameManager.instance.itemPickUp.matchBox.transform.position = matchBoxPosition.transform.position;
            GameManager.instance.itemPickUp.matchBox.transform.localRotation = matchBoxPosition.transform.localRotation;
            GameManager.instance.itemPickUp.matchBox = null;
            GameManager.instance.itemPickUp.inHandMatchbox = false;
        }

        if (GameManager.instance.itemPickUp.spray)
        {
            GameManager.instance.itemPickUp.spray.transform.parent = null;
            GameManager.instance.itemPickUp.spray.transform.position = bearSprayPosition.transform.position;
            GameManager.instance.itemPickUp.spray.transform.localRotation = bearSprayPosition.transform.localRotation;
            GameManager.instance.itemPickUp.spray = null;
            GameManager.instance.itemPickUp.inHandSpray = false;
        }

        if (GameManager.instance.itemPickUp.wood != null && GameManager.instance.itemPickUp.inHandWood)
        {
            GameManager.instance.itemPickUp.wood.transform.parent = null;
            GameManager.instance.itemPickUp.wood.SetActive(false);
            GameManager.instance.itemPickUp.wood = null;
            GameManager.instance.itemPickUp.inHandWood = false;
        }

        flashLightShack.transform.parent = null;
        flashLightShack.transform.position = flashLightPositionShack.transform.position;
        flashLightShack.transform.localRotation = flashLightPositionShack.transform.localRotation;

        compassShack.transform.parent = null;
        compassShack.transform.position = compassPositionShack.transform.position;
        compassShack.transform.localRotation = compassPositionShack.transform.localRotation;

        anemometerShack.transform.parent = null;
        anemometerShack.transform.position = anemometerPositionShack.transform.position;
        anemometerShack.transform.localRotation = anemometerPositionShack.transform.localRotation;

        binoShack.transform.parent = null;
        binoShack.transform.position = binoPositionShack.transform.position;
        binoShack.transform.localRotation = binoPositionShack.transform.localRotation;

        gasShack.transform.parent = null;
        gasShack.transform.position = gasPositionShack.transform.position;
        gasShack.transform.localRotation = gasPositionShack.transform.localRotation;

        matchBoxShack.transform.parent = null;
        matchBoxShack.transform.position = matchBoxPositionShack.transform.position;
        matchBoxShack.transform.localRotation = matchBoxPositionShack.transform.localRotation;

        bearSprayShack.transform.parent = null;
        bearSprayShack.transform.position = bearSprayPositionShack.transform.position;
        bearSprayShack.transform.localRotation = bearSprayPositionShack.transform.localRotation;
    }

    public void StopAllSeq1AudioSources()
    {
        StartCoroutine(FadeMixerGroup.StartFade(GameManager.instance.audioMixer, "Game", 1f, -80f));
    }
    public void StopAllSeq2AudioSources()
    {
        StartCoroutine(FadeMixerGroup.StartFade(GameManager.instance.audioMixer, "Game", 1f, -80f));
        EerieStringsAudioSource.Stop();
        wolfHowlAS.Stop();
    }
    

    public void StopAllSeq3AudioSources()
    {
        Debug.Log("StopAllSeq3AudioSources");
        StartCoroutine(FadeMixerGroup.StartFade(GameManager.instance.audioMixer, "Game", 1f, -80f));
    }
    public void StopAllSeq4AudioSources()
    {
        StartCoroutine(FadeMixerGroup.StartFade(GameManager.instance.audioMixer, "Game", 1f, -80f));
    }
    public void StopAllSeq5AudioSources()
    {
        StartCoroutine(FadeMixerGroup.StartFade(GameManager.instance.audioMixer, "Game", 1f, -80f));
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
    }
    public void StopAllSeq6AudioSources()
    {
        StartCoroutine(FadeMixerGroup.StartFade(GameManager.instance.audioMixer, "Game", 1f, -80f));
        mysteryBuilderAs.Stop();
        spookySirenAS.Stop();
        knockAS.Stop();
        parkRangerViolinAS.Stop();
        microwaveLoopAS.Stop();
        jumpscareBadguyAS.Stop();
        heartBeatBadguyAS.Stop();
        gasp.Stop();
    }
    #endregion

    #region Seq7
    public void StopAllSeq7AudioSources()
    {
        StartCoroutine(FadeMixerGroup.StartFade(GameManager.instance.audioMixer, "Game", 2.5f, -80f));
    }
    #endregion
    #region Seq8
    public void StopAllSeq8AudioSources()
    {
        StartCoroutine(FadeMixerGroup.StartFade(GameManager.instance.audioMixer, "Game", 1f, -80f));
    }
    #endregion

    #region Events

    public void TriggerCultistWalkAround()
    {
        StartCoroutine(WaitForCultistWalking());
    }
    public void HuntTriggered()
    {
        whistlingAS.Stop();
        cultist.faceTarget = false;
        GameManager.instance.ambienceSeq5AudioSource.Stop();
        seq5JumpscareHaunting = true;
        cultist.StopWalking();
        if (Vector3.Distance(cultist.transform.position, GameManager.instance.playerFP.transform.position) < 4f)
        {
            hauntingAS.clip = closeHunt;
            hauntingAS.loop = false;
            hauntingAS.Play();
            seq5CloseJumpscare = true;
            seq5WaitForFarScare = false;
            StartCoroutine(EnableCameraShake());

            
            cultist.realizeAS.Play();
            cultist.UpdateHeadRig(cultist.head, 1, 0.25f);
            sickleOnBelt.SetActive(false);
            sickleInHand.SetActive(true);
        }
        else
        {
            seq5FarJumpscare = true;
            seq5WaitForFarScare = true;
            StartCoroutine(WaitForFarScare());

            
            cultist.realizeAS.Play();
            cultist.navMeshAgent.speed = 0f;
        }
        GameManager.instance.audioMixer.SetFloat("Ambience", -80);
    }
    public void HuntTriggeredNear()
    {
        whistlingAS.Stop();
        cultist.faceTarget = false;
        GameManager.instance.ambienceSeq5AudioSource.Stop();
        seq5JumpscareHaunting = true;
        cultist.StopWalking();
        hauntingAS.clip = closeHunt;
        hauntingAS.loop = false;
        hauntingAS.Play();
        seq5CloseJumpscare = true;
        seq5WaitForFarScare = false;
        GameManager.instance.cameraShake.enabled = true;

        cultist.realizeAS.Play();
        cultist.UpdateHeadRig(cultist.head, 1, 0.25f);
        GameManager.instance.audioMixer.SetFloat("Ambience", -80);
        sickleOnBelt.SetActive(false);
        sickleInHand.SetActive(true);
    }
    public void HuntTriggeredFar()
    {
        whistlingAS.Stop();
        cultist.faceTarget = false;
        GameManager.instance.ambienceSeq5AudioSource.Stop();
        seq5JumpscareHaunting = true;
        cultist.StopWalking();
        seq5FarJumpscare = true;
        seq5WaitForFarScare = true;
        StartCoroutine(WaitForFarScare());

        cultist.realizeAS.Play();
        cultist.navMeshAgent.speed = 0f;
        GameManager.instance.audioMixer.SetFloat("Ambience", -80);
    }
    IEnumerator EnableCameraShake()
    {
        yield return new WaitForSeconds(0.2f);
        if (!GameManager.instance.isDead)
        {
            GameManager.instance.cameraShake.enabled = true;
        }
    }
    IEnumerator WaitForFarScare()
    {
        cultist.LookAtPlayer();
        float timer = 0f;
        while (timer < 1f)
        {
            timer += Time.deltaTime;
            yield return null;
            cultist.LookAtPlayer();
        }

        hauntingAS.clip = farHunt;
        hauntingAS.loop = true;
        hauntingAS.Play();
        seq5WaitForFarScare = false;
        cultist.UpdateHeadRig(cultist.head, 1f, 0.25f);
        StartCoroutine(EnableCameraShake());

        sickleOnBelt.SetActive(false);
        sickleInHand.SetActive(true);
    }
    
    public void HuntTriggeredCrouched()
    {    
        cultist.faceTarget = false;
        GameManager.instance.ambienceSeq5AudioSource.Stop();
        cultist.StandUp();
        seq5FarJumpscare = true;
        seq5WaitForFarScare = true;
        StartCoroutine(WaitForFarScare());
        cultist.navMeshAgent.speed = 0f;
        seq5JumpscareHaunting = true;
        cultist.realizeAS.Play();
        cultist.UpdateHeadRig(cultist.head, 1, 0.25f);
    }
    IEnumerator PerformJumpscareAtRun()
    {
        GameManager.instance.cameraShake.enabled = false;
        jumpscareLight.SetActive(true);
        GameManager.instance.audioMixer.SetFloat("Ambience", -80);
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
        cultist.JumpScarePose();
        cultist.footsteps.Stop();
        yield return new WaitForSeconds(0.1f);
        glitchBeforeQuitAS.Play();
        heartBeatAS.Play();
        cultist.JumpscareMove();
        knifeStabAS.Play();
        yield return new WaitForSeconds(0.1f);
        guyScreamAS.Play();
        
        yield return new WaitForSeconds(10f);
        GameManager.instance.Death();
    }
    public void JumpScareWhenLook(bool trigger)
    {
        if(!seq5JumpscareHaunting)
        seq5TriggerJumpScareWhenLook = trigger;

    }
    public void JumpScareDownStairs(bool trigger)
    {
        if (!seq5JumpscareHaunting && cultist.area == Cultist.Area.F)
        {
            seq5TriggerJumpScareDownStairs = trigger;
        }
    }

    public IEnumerator TriggerSeq5Subs()
    {
        yield return new WaitForSeconds(1f);
        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "ConnorDidntMakeSense"));
        yield return new WaitForSeconds(5f);
        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "NotMuchElse"));
    }

    public IEnumerator TriggerSeq5BedSubs()
    {
        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "WhatToMake"));
        yield return new WaitForSeconds(5f);
        if(!seq5ConvoDone)
        {
            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "ContactConnor"));
        }
    }
    public IEnumerator TriggerSeq5SkullSubs()
    {
        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "WhatToMake"));
        yield return new WaitForSeconds(5f);
        if (!seq5ConvoDone)
        {
            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "ContactConnor"));
        }
    }

    public void Seq5CultistGone()
    {
        ambLoopAS.Stop();
        seq5CultistGone = true;
    }

    public IEnumerator ShootFlareGun()
    {
        yield return new WaitForSeconds(2f);
        flareAS.Play();
        flarePS.Play();
        StartCoroutine(ParticleLight());
        StartCoroutine(TriggerSeq6StandConvo());
    }
    public IEnumerator ParticleLight()
    {
        flareLight.SetActive(true);
        flareLightParticles = new ParticleSystem.Particle[1];
        while (!flareLightPS.isPlaying)
        {
            flareLight.SetActive(true);
            yield return null;
        }
        flareLightPS.GetParticles(flareLightParticles, 1);
        flareLight.transform.position = flareLightParticles[0].position;
        float timer = 0f;
        float timer2 = 0f;
        var light = flareLight.GetComponent<LensFlare>();
        while (timer < flareLightPS.startLifetime)
        {
            timer += Time.deltaTime;
            flareLight.SetActive(true);
            flareLightPS.GetParticles(flareLightParticles, 1);
            flareLight.transform.position = flareLightParticles[0].position;
            if (timer > flareLightPS.startLifetime - 0.5f)
            {
                timer2 += Time.deltaTime;
                light.brightness = Mathf.Lerp(1.57f, 0.5f, timer2 * 2);
            }

            yield return null;
        }

        timer = 0f;
        while (timer < 0.1)
        {
            timer += Time.deltaTime;
            light.brightness = Mathf.Lerp(0.5f, 0f, timer * 10f);
            yield return null;
        }

        flareLight.SetActive(false);
    }
    public IEnumerator TriggerSeq6StandConvo()
    {
        bool waitTillInside = true;
        while (waitTillInside)
        {
            if (state == State.Inside && state != State.OnChair && state != State.InComputer)
            {
                waitTillInside = false;
            }
            yield return null;
        }
        yield return new WaitForSeconds(2f);
        waitTillInside = true;
        while (waitTillInside)
        {
            if (state == State.Inside && state != State.OnChair && state != State.InComputer)
            {
                waitTillInside = false;
            }
            yield return null;
        }

        if(!seq6Convo1Done) Seq6StandConvo();
    }
    public void Seq6StandConvo()
    {
        GameManager.instance.phone.ClosePhone();
        state = State.OnRadioStanding;
        GameManager.instance.uIManager.StartDialogue("Seq6Start");
        GameManager.instance.isConversing = true;
        GameManager.instance.ShowCursor();
        GameManager.instance.uIManager.controlsText.text = "";
        GameManager.instance.firstPersonController.enabled = false;

        turnBeepAfterDialogue = true;
        TurnOnRadioLight();
        seq6StandUpDone = true;
    }
    [YarnCommand("AnxiousConvo")]
    public void AnxiousConvo()
    {
        seq6HaveToTriggerAnxious = true;
        StartCoroutine(TriggerSeq6Stand2Convo());
    }
    public IEnumerator TriggerSeq6Stand2Convo()
    {
        yield return new WaitForSeconds(20f);
        bool waitTillInside = true;
        while (waitTillInside)
        {
            if (state == State.Inside || state == State.OnChair || state == State.InComputer)
            {
                waitTillInside = false;
            }
            yield return null;
        }

        if(seq6HaveToTriggerAnxious)
        {
            if (state == State.Inside)
            {
                Seq6StandConvo2();
            }else if(state == State.OnChair)
            {
                Seq6StandConvo2OnChair();
            }else if(state == State.InComputer)
            {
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
                GameManager.instance.ShowCursor();
                GameManager.instance.isConversing = true;
                GameManager.instance.uIManager.StartDialogue("Anxious");
                repeatStoveConvo = true;
                TurnOnRadioLight();
            }
        }
    }
    public void Seq6StandConvo2()
    {
        GameManager.instance.phone.ClosePhone();
        state = State.OnRadioStanding;
        GameManager.instance.uIManager.StartDialogue("Anxious");
        GameManager.instance.isConversing = true;
        GameManager.instance.ShowCursor();
        GameManager.instance.uIManager.controlsText.text = "";
        GameManager.instance.firstPersonController.enabled = false;

        turnBeepAfterDialogue = true;
        TurnOnRadioLight();
        seq6StandUpDone = true;
    }
    public void Seq6StandConvo2OnChair()
    {
        GameManager.instance.phone.ClosePhone();
        state = State.OnRadio;
        GameManager.instance.uIManager.StartDialogue("Anxious");
        GameManager.instance.isConversing = true;
        GameManager.instance.ShowCursor();
        GameManager.instance.uIManager.controlsText.text = "";

        turnBeepAfterDialogue = true;
        TurnOnRadioLight();
        seq6StandUpDone = true;
        movingCam.enabled = false;
        fovZoom.enabled = false;
    }
    public void Seq6BlockerSub()
    {
        if (!seq6FoodEaten) GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq6Hungry"), 5f);
        else if (!seq6ReportDone) GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq6Report"), 5f);
    }
    [YarnCommand("PlayMysteryBuilder")]
    public void PlayMysteryBuilder()
    {
        mysteryBuilderAs.Play();
    }
    [YarnCommand("PlaySpookySiren")]
    public void PlaySpookySiren()
    {
        spookySirenAS.Play();
    }
    [YarnCommand("PlayScaryViolin")]
    public void PlayScaryViolin()
    {
        scaryViolinAS.Play();
    }
    
    [YarnCommand("StartKnocking")]
    public void StartKnocking()
    {
        parkRangerViolinAS.Play();
        StartCoroutine(ParkRangerArrives());
    }
    public IEnumerator StartParkRangerConvo()
    {
        state = State.Talking;
        GameManager.instance.firstPersonController.enabled = false;
        yield return new WaitForSeconds(1f);
        movingCam.enabled = false;
        fovZoom.enabled = false;
        GameManager.instance.uIManager.controlsText.text = "";
        GameManager.instance.ShowCursor();
        GameManager.instance.isConversing = true;
        GameManager.instance.uIManager.StartDialogue("Seq6Billy");
        GameManager.instance.firstPersonController.enabled = false;
        parkRanger.UpdateHeadRig(1, 0.25f);
        seq6TalkingToBilly = true;
        
        
    }
    [YarnCommand("TakeSupplies")]
    public void TakeSupplies()
    {
        StartCoroutine(GameManager.instance.uIManager.FadeTakeSupplies());
    }
    [YarnCommand("BillyLookAround")]
    public void BillyLookAround()
    {
        parkRanger.animator.SetTrigger("Looking Around");
    }
    #endregion



}
