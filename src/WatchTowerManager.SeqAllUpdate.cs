/*
 * Runs the watchtower's per-frame interaction logic. SeqAllUpdate branches on the current State,
 * casts a ray from the main camera through the mouse position (up to 20 units, limited to
 * layerMask) and, on a left click outside a UI transition, compares the hit collider with known
 * scene objects within 1.8 or 2 units. What each click does depends on the story stage held in seq
 * and on many one-shot flags. It mostly starts UI manager fade coroutines, shows localized
 * subtitles or toggles props with DOTween tweens. Camera states ease the field of view and
 * rotation toward a look target each frame. A radio-light blink timer runs at the end while
 * isRadioBlinking is set, unless an earlier return has already left the method.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;
using UnityEngine.Rendering;


public partial class WatchTowerManager : MonoBehaviour
{     
     /// <summary>
     /// A return in any branch leaves the whole method, so the radio-blink block at the end is also
     /// skipped for that frame. Only one state branch runs per call, so a state written inside a
     /// branch is first handled on the next call. The lerps and the blink timer scale by
     /// Time.deltaTime, and the key reads are down-edge checks, so the method behaves as written
     /// only when it is called once per rendered frame.
     /// </summary>
     public void SeqAllUpdate()
        {
        // At ground level outside, only left clicks act. The ray reaches 20 units, but each object
        // then requires its own, closer hit distance.
        if (state == State.OutsideDownstairs)
        {
            
            RaycastHit hit;
            // Physics.Raycast reports only the nearest collider on layerMask. If another collider
            // sits in front of the intended object, that object is never matched. A miss skips all
            // click handling for this state.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(GameManager.instance.inputHandler.mousePosition), out hit, 20f, layerMask))
            {
                // Check if left mouse button is clicked
                if (GameManager.instance.inputHandler.mouseLeftClickDown)
                {
                    // inTransition is true while a UI fade runs. Clicks made during it are not
                    // handled at all, not deferred.
                    if (!GameManager.instance.uIManager.inTransition)
                    {
                                            // The generator only reacts while it is off. In stage
                                            // Seq1 it always starts. In Seq7 it starts only with
                                            // gas in hand. In any other stage the click does
                                            // nothing.
                                            if (hit.collider.gameObject == generator && hit.distance < 1.8f && !isGeneratorOn)
                                            {
                                                // In Seq1 the generator fade starts without any item
                                                // check. The tag is cleared at once, while the
                                                // coroutine only begins and runs over the following
                                                // frames.
                                                if (seq == Seq.Seq1)
                                                {
                                                    StartCoroutine(GameManager.instance.uIManager.FadeStartGenerator());
                                                    // isGeneratorOn is not written anywhere in this
                                                    // method. The !isGeneratorOn guard above therefore
                                                    // keeps matching clicks until that flag is set
                                                    // elsewhere.
                                                    generator.tag = "Untagged";
                                                
                                                    
                                                }

                                                else if (seq == Seq.Seq7)
                                                {
                                                    // Holding gas arms the Seq7 pee sequence on the same
                                                    // click: seq7CanPee, the stairs trigger and the
                                                    // stairs block are all enabled before the generator
                                                    // fade starts.
                                                    if (GameManager.instance.itemPickUp.inHandGas)
                                                    {
                                                        seq7CanPee = true;
                                                        peeStairsTrigger.SetActive(true);
                                                        peeStairsBlock.SetActive(true);
                                                        StartCoroutine(GameManager.instance.uIManager.FadeStartGenerator());
                                                    }

                                                    else
                                                    {
                                                        // Without gas, a five-second subtitle is the only
                                                        // effect. Nothing is stored, so the same click works
                                                        // later once gas is in hand.
                                                        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq7NeededGas"), 5f);
                                                    }
                                                }
                                            }

                                            else if (hit.collider.gameObject == lightSwitchShedCollider && hit.distance < 1.8f)
                                            {

                                                // The shed switch needs power. This return ends
                                                // SeqAllUpdate for the frame, so no switch sound
                                                // plays and the blink timer below does not advance.
                                                if (!isGeneratorOn)
                                                {
                                                    return;
                                                }

                                                // Switching on enables shedLight, turns on the
                                                // material's _EMISSION keyword and tweens the switch
                                                // to local Y 6.825 over 0.3 s. Switching off
                                                // reverses all three and puts the switch at Y
                                                // -41.087.
                                                if (!isShedLightOn)
                                                {
                                                    shedLight.SetActive(true);
                                                    shedLightMaterial.EnableKeyword("_EMISSION");
                                                    lightSwitchShed.transform.DOLocalRotate(new Vector3(0f, 6.825f, 0f), 0.3f);

                                                    isShedLightOn = true;
                                                }

                                                else
                                                {
                                                    shedLight.SetActive(false);
                                                    shedLightMaterial.DisableKeyword("_EMISSION");
                                                    lightSwitchShed.transform.DOLocalRotate(new Vector3(0f, -41.087f, 0f), 0.3f);
                                                    isShedLightOn = false;
                                                }

                                                // The click sound plays in both directions, but only
                                                // after the power check above has passed.
                                                switchShedAS.Play();
                                            }
                                            else if (hit.distance < 2f && hit.collider.gameObject == seq7peeTrigger.gameObject)
                                            {
                                                // The pee trigger requires
                                                // portaPotty.playerHiddenInside. Otherwise a
                                                // subtitle about the open door shows and the method
                                                // returns.
                                                if (!portaPotty.playerHiddenInside)
                                                {
                                                    GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "DoorWasOpen"));
                                                    return;
                                                }

                                                // The pee starts once, in any stage except Seq7.
                                                // After that, seqPeed turns later clicks into the
                                                // 'IWasDoneWithIt' subtitle. In Seq7 both conditions
                                                // are false, so a click here has no effect even with
                                                // the player inside.
                                                if (seq != Seq.Seq7 && !seqPeed)
                                                {
                                                    seqPeed = true;
                                                    seq7peeTrigger.StartPee();

                                                }

                                                else if (seq != Seq.Seq7 && seqPeed)
                                                {
                                                    GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "IWasDoneWithIt"));
                                                }


                                            }

                                            else if (hit.collider.gameObject == woodStorage && canPickUpWood && hit.distance < 1.8f)
                                            {
                                                // Every wood pickup first needs canPickUpWood. In
                                                // Seq6 the order is fixed: food eaten, then report
                                                // done. Until both hold, a five-second hint shows
                                                // and no wood is taken.
                                                if (seq == Seq.Seq6)
                                                {
                                                    if (!seq6FoodEaten)
                                                    {
                                                        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq6Hungry"), 5f);

                                                    }

                                                    else if (!seq6ReportDone)
                                                    {
                                                        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq6Report"), 5f);

                                                    }

                                                    else if (!seq6BadGuyAppeared)
                                                    {
                                                        // WoodInHand is called only with empty hands.
                                                        // Holding another item still lets the spawn below
                                                        // happen, but no wood is picked up.
                                                        if (!GameManager.instance.itemPickUp.inHand)
                                                        {
                                                            GameManager.instance.itemPickUp.WoodInHand();
                                                        }

                                                        // seq6BadGuyAppeared makes activating badGuySeq6 and
                                                        // shackEntranceBlock happen on one click only. Later
                                                        // clicks fall through to the final else and only
                                                        // give wood.
                                                        seq6BadGuyAppeared = true;
                                                        badGuySeq6.gameObject.SetActive(true);
                                                        shackEntranceBlock.SetActive(true);
                                                        

                                                    }

                                                    else
                                                    {
                                                        if (!GameManager.instance.itemPickUp.inHand)
                                                        {
                                                            GameManager.instance.itemPickUp.WoodInHand();
                                                        }

                                                    }
                                            }
                                            else if (seq == Seq.Seq4)
                                                {
                                                    // In Seq4, empty hands take wood. The first take
                                                    // also starts Seq4StopWhistlePlayFootsteps, and
                                                    // seq4WhistleStopped keeps that coroutine from
                                                    // starting a second time. A click while holding
                                                    // anything does nothing.
                                                    if (!GameManager.instance.itemPickUp.inHand)
                                                    {
                                                        GameManager.instance.itemPickUp.WoodInHand();

                                                        if (!seq4WhistleStopped)
                                                        {
                                                            seq4WhistleStopped = true;
                                                            StartCoroutine(Seq4StopWhistlePlayFootsteps());
                                                        }
                                                    
                                                    }
                                            
                                                }
                                            
                                                else
                                                {
                                                    // Every other stage, including Seq7 and Seq8, simply
                                                    // hands over wood when the hands are empty.
                                                    if (!GameManager.instance.itemPickUp.inHand)
                                                    {
                                                        GameManager.instance.itemPickUp.WoodInHand();

                                                    }
                                            
                                                }

                                            }

                    }
                }
            }
        }

        else if (state == State.OutsideUpstairs)
        {             

            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(GameManager.instance.inputHandler.mousePosition), out hit, 20f, layerMask))
            {
                // Check if left mouse button is clicked
                if (GameManager.instance.inputHandler.mouseLeftClickDown)
                {
                    if (!GameManager.instance.uIManager.inTransition)
                    {
                                    if (hit.collider.gameObject == door && hit.distance < 1.8f)
                                    {
                                        // The first click on a locked door only unlocks it: the
                                        // key sound plays, the screen-space UI and objectsParent
                                        // are hidden, and isLocked is cleared. The door stays shut
                                        // until a further click opens it.
                                        if (isLocked)
                                        {
                                            keyAS.Play();
                                            GameManager.instance.uIManager.screenSpaceUI.SetActive(false);
                                            GameManager.instance.uIManager.objectsParent.SetActive(false);
                                            isLocked = false;
                                        }

                                        else if (isDoorOpen)
                                        {
                                            // Whether to close or open is read from isDoorOpen.
                                            // This method never writes that flag, so the next
                                            // click's choice depends on what CloseDoor and
                                            // OpenDoor do.
                                            CloseDoor();
                                        }
                                

                                        else
                                        {
                                            OpenDoor();
                                        }
                                    }

                                    else if (hit.collider.gameObject == skullParent && hit.distance < 1.8f && seq == Seq.Seq5)
                                    {
                                        // The skull subtitles run once and only in Seq5. Later
                                        // clicks on skullParent, and clicks in any other stage, do
                                        // nothing.
                                        if (!seq5SubsSkullsDone)
                                        {
                                            seq5SubsSkullsDone = true;
                                            StartCoroutine(TriggerSeq5SkullSubs());
                                        }
                                    }

                                    else
                                    {
                                        // Any other hit is compared with every entry in
                                        // towerSunBlinds. The matching blind's own isOpen chooses
                                        // Open or Close, and a blind farther than 1.8 units is
                                        // ignored.
                                        foreach (TowerSunBlind blind in towerSunBlinds)
                                        {
                                            if (hit.collider.gameObject == blind.gameObject)
                                            {
                                                if (hit.distance < 1.8f)
                                                {
                                                    if (!blind.isOpen)
                                                    {
                                                        blind.Open();
                                                    }

                                                    else
                                                    {
                                                        blind.Close();
                                                    }
                                                    
                                                }


                                            }


                                        }
                                    }

                    // This pee-target test sits outside the if/else chain above, so it is checked
                    // on every click that hits something. It acts only in pee mode, within 2
                    // units, and while peeTri is not already peeing.
                    if (hit.distance < 2f && hit.collider.gameObject == peeTri.gameObject)
                    {
                        if (!peeTri.isPeeing)
                        {
                            if (inPeeMode)
                            {
                                // Before peeing, a click starts StartPeeTower. Once peed is true,
                                // clicks show the 'IWasDoneWithIt' subtitle instead. peed is not
                                // written in this method.
                                if (!peed)
                                {
                                    peeTri.StartPeeTower();
                                }
                                
                                else if (peed)
                                {
                                    GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "IWasDoneWithIt"));
                                }


                            }

                        }
                    }

                    }
                }
            }

            // Space handling runs whether or not the ray hit anything. Outside pee mode, pressing
            // space while in the pee trigger starts FadeToPee, unless the player has already peed
            // or a fade is running.
            if (!inPeeMode)
            {
                if (inPeeTrigger && GameManager.instance.inputHandler.spaceInput)
                {
                    if (!peed && !GameManager.instance.uIManager.inTransition)
                    {
                        StartCoroutine(GameManager.instance.uIManager.FadeToPee());
                    }
                

                }

            }

            else
            {
                // In pee mode, space leaves only after peeTri reports isPeeDone. Earlier presses
                // are ignored.
                if (GameManager.instance.inputHandler.spaceInput)
                {
                    if (peeTri.isPeeDone && !GameManager.instance.uIManager.inTransition)
                    {
                        StartCoroutine(GameManager.instance.uIManager.FadeToFPSFromPee());

                    }
                

                }

            }

        }

        else if (state == State.Inside)
        {
            
            // The ray is kept in a variable because the bed-hover check further down casts it
            // again after click handling.
            Ray ray = Camera.main.ScreenPointToRay(GameManager.instance.inputHandler.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 20f, layerMask))
            {
                // Check if left mouse button is clicked
                if (GameManager.instance.inputHandler.mouseLeftClickDown)
                {
                    if (!GameManager.instance.uIManager.inTransition)
                    {
                                // TABLE
                                if ((hit.collider.gameObject == table || hit.collider.gameObject == chair || hit.collider.gameObject == radioCollider) && hit.distance < 1.8f && !seq8TriggerJumpScare)
                                {
                                                // Clicking the table, the chair or radioCollider
                                                // leads to the seat. All three are refused once
                                                // seq8TriggerJumpScare is set. In Seq6 the door must
                                                // be closed: with it open, one of two paranoia
                                                // subtitles is chosen at random, each with about 50%
                                                // chance, since Random.value > 0.5 splits the 0 to 1
                                                // range in half.
                                                if (seq != Seq.Seq6)
                                                {
                                                    StartCoroutine(GameManager.instance.uIManager.FadeToComputer());
                                                    table.tag = "Untagged";
                                                    // state becomes OnChair immediately, before the fade
                                                    // ends, so the chair branch handles input from the
                                                    // next frame on. The table's tag goes back to
                                                    // 'Clickable' only when the player stands up from
                                                    // the chair.
                                                    state = State.OnChair;


                                                }

                                                else if (isDoorOpen)
                                                {
                                                    if (UnityEngine.Random.value > .5f)
                                                    {
                                                        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "NotComfortableOpenDoor"), 5f);
                                                    }

                                                    else
                                                    {
                                                        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "ParanoiaCloseDoor"), 5f);
                                                    }



                                                }

                                                else
                                                {
                                                    StartCoroutine(GameManager.instance.uIManager.FadeToComputer());
                                                    table.tag = "Untagged";
                                                    state = State.OnChair;

                                                }

                                }

                                else if (hit.collider.gameObject == computer && hit.distance < 1.8f && !GameManager.instance.uIManager.inTransition)
                                {
                                    // The computer, microwave, fridge and oven share one power
                                    // rule. Without the generator, a subtitle explains why and the
                                    // method returns. That subtitle is the Seq7 outage text in
                                    // Seq7 after seq7PowerOut, and the generator prompt otherwise.
                                    if (!isGeneratorOn)
                                    {


                                        if (seq == Seq.Seq7 && seq7PowerOut)
                                        {
                                            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq7PowerOut"));

                                        }

                                        else
                                        {
                                            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "GeneratorOn"));
                                        }

                                        return;
                                    }

                                    else
                                    {
                                        if (seq != Seq.Seq6)
                                        {
                                            // Clicking the computer while standing skips the chair
                                            // step and goes straight to FadeDirectlyToComputerUI
                                            // and state InComputer. The same Seq6 closed-door rule
                                            // and random subtitle as the table apply.
                                            StartCoroutine(GameManager.instance.uIManager.FadeDirectlyToComputerUI());
                                            table.tag = "Untagged";
                                            state = State.InComputer;

                                        }

                                        else
                                        {
                                            if (isDoorOpen)
                                            {
                                                if (UnityEngine.Random.value > 0.5f)
                                                {
                                                    GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "NotComfortableOpenDoor"), 5f);
                                                }

                                                else
                                                {
                                                    GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "ParanoiaCloseDoor"), 5f);
                                                }



                                            }

                                            else
                                            {
                                                StartCoroutine(GameManager.instance.uIManager.FadeDirectlyToComputerUI());
                                                table.tag = "Untagged";
                                                state = State.InComputer;

                                            }

                                        }


                                    }



                                }

                                // DOOR
                                else if (hit.collider.gameObject == door && hit.distance < 1.8f)
                                {
                                    // In Seq8 the door stays shut until seq8ConnorConvo1Done is
                                    // set. Until then each click shows a five-second subtitle and
                                    // returns.
                                    if (seq == Seq.Seq8 && !seq8ConnorConvo1Done)
                                    {
                                        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "ConnorOnRadio"), 5f);
                                        return;

                                    }

                                    else
                                    {
                                        if (isDoorOpen)
                                        {
                                            CloseDoor();
                                        }


                                        else
                                        {
                                            OpenDoor();
                                        }

                                    }

                                }

                                else if (hit.collider.gameObject == microwaveDoor && hit.distance < 1.8f)
                                {
                                    if (!isGeneratorOn)
                                    {
                                        if (seq == Seq.Seq7 && seq7PowerOut)
                                        {
                                            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq7PowerOut"));

                                        }

                                        else
                                        {
                                            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "GeneratorOn"));
                                        }

                                        return;
                                    }
                            
                                    else
                                    {
                                        if (seq ==Seq.Seq6)
                                        {
                                            // In Seq6, while seq6MicrowaveOn is true, the
                                            // microwave door cannot be toggled and a heating
                                            // subtitle shows instead.
                                            if (seq6MicrowaveOn)
                                            {
                                                GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq6FoodHeating"));
                                                return;
                                            }
                                        }


                                        // Open or close is chosen from microwaveDoorOpen. That
                                        // flag is not written in this method.
                                        if (!microwaveDoorOpen)
                                        {
                                            OpenMicrowave();
                                        }

                                        else
                                        {
                                            CloseMicrowave();
                                        }

                                    }


                                }

                                // FRIDGE
                                else if (hit.collider.gameObject == fridgeDoor && hit.distance < 1.8f && GameManager.instance.inputHandler.mouseInteraction)
                                {
                                    if (!isGeneratorOn)
                                    {
                                        if (seq == Seq.Seq7 && seq7PowerOut)
                                        {
                                            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq7PowerOut"));

                                        }

                                        else
                                        {
                                            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "GeneratorOn"));
                                        }

                                        return;
                                    }

                                    else
                                    {
                                        if (!fridgeDoorOpen)
                                        {
                                            // The very first fridge opening shows the crouch hint,
                                            // after which openingFridgeFirstTime stays false.
                                            // Closing the fridge always clears the hint text.
                                            if (openingFridgeFirstTime)
                                            {
                                                openingFridgeFirstTime = false;
                                                GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "Crouch");
                                            }

                                            OpenFridge();
                                        }

                                        else
                                        {
                                            GameManager.instance.uIManager.controlsText.text = "";
                                            CloseFridge();
                                        }

                                        // Clearing mouseInteraction consumes the interaction. The
                                        // fridge branch cannot match again until the input handler
                                        // sets the flag anew, so each set allows exactly one
                                        // toggle.
                                        GameManager.instance.inputHandler.mouseInteraction = false;


                                    }

                                }

                                else if (hit.collider.gameObject == ovenDoor && hit.distance < 1.8f)
                                {
                                    if (!isGeneratorOn)
                                    {
                                        if (seq == Seq.Seq7 && seq7PowerOut)
                                        {
                                            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq7PowerOut"));

                                        }

                                        else
                                        {
                                            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "GeneratorOn"));
                                        }

                                        return;
                                    }

                                    else
                                    {
                                        // The oven door toggles from ovenDoorOpen and has the same
                                        // power rule as the other appliances.
                                        if (!ovenDoorOpen)
                                        {
                                            OpenOven();
                                        }

                                        else
                                        {
                                            CloseOven();
                                        }


                                    }

                                }

                                // LightSwitch
                                else if (hit.collider.gameObject == lightSwitchCollider && hit.distance < 1.8f)
                                {
                                    // The Seq7 outage check comes before the switch sound, so in
                                    // that case the switch stays silent. A plain lack of generator
                                    // power still plays the click before the subtitle and return.
                                    if (seq7PowerOut && seq == Seq.Seq7)
                                    {
                                        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq7PowerOut"));
                                        return;

                                    }

                                    else
                                    {
                                        switchAS.Play();

                                        if (!isGeneratorOn)
                                        {
                                            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "GeneratorOn"));
                                            return;
                                        }

                                        else
                                        {
                                            // Switching off disables both lights and tweens the
                                            // switch to local Y 6.825. It also removes the tube's
                                            // emission, lights the switch box's emission and sets
                                            // the lamp brightness to 0.
                                            if (isLightOn)
                                            {
                                                middleLight.SetActive(false);
                                                tubeLight.SetActive(false);
                                                lightSwitch.transform.DOLocalRotate(new Vector3(0f, 6.825f, 0f), 0.3f);
                                                tubeLightMaterial.DisableKeyword("_EMISSION");
                                                lightSwitchBox.EnableKeyword("_EMISSION");
                                                lampMaterial2.SetFloat("_Brightness", 0);
                                            }

                                            else
                                            {

                                                // Switching on differs by stage. In Seq1, Seq3,
                                                // Seq4, Seq6 and Seq7, both lights come on and the
                                                // tube glows. In the other stages only middleLight
                                                // comes on, with its Light intensity set to
                                                // lightIntensity, and the tube objects are left as
                                                // they were.
                                                if (seq == Seq.Seq1 || seq == Seq.Seq3 || seq == Seq.Seq4 || seq == Seq.Seq6 || seq == Seq.Seq7)
                                                {
                                                    middleLight.SetActive(true);
                                                    tubeLight.SetActive(true);
                                                    lightSwitch.transform.DOLocalRotate(new Vector3(0f, -41.087f, 0f), 0.3f);
                                                    tubeLightMaterial.EnableKeyword("_EMISSION");
                                                    lightSwitchBox.DisableKeyword("_EMISSION");
                                                    // The lamp brightness uses 3.23 in both on-paths and
                                                    // 0 when off. The switch box's emission is always
                                                    // the opposite of the light state.
                                                    lampMaterial2.SetFloat("_Brightness", 3.23f);
                                                }

                                                else
                                                {
                                                    middleLight.SetActive(true);
                                                    middleLight.GetComponent<Light>().intensity = lightIntensity;
                                                    lightSwitch.transform.DOLocalRotate(new Vector3(0f, -41.087f, 0f), 0.3f);
                                                    lightSwitchBox.DisableKeyword("_EMISSION");
                                                    lampMaterial2.SetFloat("_Brightness", 3.23f);
                                                }

                                            }

                                            // isLightOn flips after either on-path, so it follows
                                            // the switch position even in stages where only
                                            // middleLight was lit.
                                            isLightOn = !isLightOn;
                                        }
                            
                                    }

                                }

                                else if (hit.collider.gameObject == stoveDoor && hit.distance < 1.8f)
                                {
                                    // The first stove click in stage Seq1 plays the firewood
                                    // conversation once. It does not return, so the same click
                                    // also opens the stove.
                                    if (toTriggerStoveConvo && seq == Seq.Seq1 && !stoveConvoDone)
                                    {
                                        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "NoFirewood"));
                                        toTriggerStoveConvo = false;
                                        stoveConvoDone = true;
                                        repeatStoveConvo = false;
                                        StartCoroutine(GameManager.instance.watchTowerManager.TriggerStoveConvo());
                                        subTriggerConnorOnRadio.SetActive(true);
                                    }

                                    // Opening tweens the stove door's local rotation to (-90, 100,
                                    // 0) over 0.5 s, and closing returns Y to 0. woodCheck is
                                    // enabled only if wood is in hand at the moment of opening,
                                    // and closing always disables it.
                                    if (!isStoveOpen)
                                    {
                                        stoveDoor.transform.DOLocalRotate(new Vector3(-90, 100f, 0f), 0.5f);

                                        if (GameManager.instance.itemPickUp.inHandWood)
                                        {
                                            woodCheck.enabled = true;
                                        }

                                    }

                                    else
                                    {
                                        stoveDoor.transform.DOLocalRotate(new Vector3(-90, 0f, 0f), 0.5f);
                                        woodCheck.enabled = false;
                                    }

                                    // The flag and the sound change at click time, not when the
                                    // tween finishes.
                                    isStoveOpen = !isStoveOpen;
                                    stoveAS.Play();
                                }

                                else if (hit.collider.gameObject == woodCheck.gameObject && hit.distance < 1.8f)
                                {
                                    // Wood goes in only when the stove is open, holds no wood yet
                                    // and wood is in hand. woodInStove is never cleared in this
                                    // method, so once set, further clicks are refused.
                                    if (isStoveOpen)
                                    {
                                        if (!woodInStove)
                                        {
                                            if (GameManager.instance.itemPickUp.inHandWood)
                                            {
                                                woodInStove = true;
                                                GameManager.instance.itemPickUp.WoodToStove();
                                            }

                                        }
                                    }
                                }

                                else if (hit.collider.gameObject == bed && hit.distance < 1.8f && !GameManager.instance.uIManager.inTransition)
                                {
                                    // A bed click checks the stage's prerequisites in a fixed
                                    // order and shows only the first unmet one. Once all are met
                                    // it starts FadeToSleep with a per-stage number: 2, 3, 5, 6 or
                                    // 7. Seq3 and Seq7 have no branch, so bed clicks there do
                                    // nothing.
                                    if (seq == Seq.Seq1)
                                    {

                                        // AllBlindsClosed is read once up front, so the blinds
                                        // hint and the final check use the same result.
                                        bool canSleep = AllBlindsClosed();

                                        if (!reportDone)
                                        {
                                            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "ReportTonight"));
                                        }

                                        else if (!fireLit)
                                        {
                                            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "GettingCold"));
                                        }

                                        else if (!canSleep)
                                        {
                                            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "CloseBoards"));
                                        }


                                        else if (isDoorOpen)
                                        {
                                            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "CloseDoor"));
                                        }

                                        else if (reportDone && fireLit && !isDoorOpen)
                                        {

                                            // Reaching this branch means the report, the fire, the
                                            // blinds and the door checks above have all passed.
                                            // canSleep is therefore already true, and
                                            // FadeToSleep(2) always starts here.
                                            if (canSleep)
                                            {
                                                StartCoroutine(GameManager.instance.uIManager.FadeToSleep(2));
                                            }



                                        }
                                    }


                                    else if (seq == Seq.Seq2)
                                    {
                                        // Seq2 needs only peed and a closed door. There is no
                                        // blinds or fire check.
                                        if (!peed)
                                        {
                                            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "StillPee"));
                                        }

                                        else if (isDoorOpen)
                                        {
                                            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "CloseDoor"));
                                        }

                                        else
                                        {
                                            StartCoroutine(GameManager.instance.uIManager.FadeToSleep(3));
                                        }

                                    }

                                    else if (seq == Seq.Seq4)
                                    {
                                        // Holding the casserole overrides every other Seq4 check:
                                        // the bed becomes the eating spot and the method returns.
                                        if (GameManager.instance.itemPickUp.inHandCasserole)
                                        {
                                            StartCoroutine(GameManager.instance.uIManager.FadeFromFpsToEatingInBed());
                                            return;
                                        }

                                        bool canSleep = AllBlindsClosed();

                                        // The Seq4 order is conversation, food, fire, report,
                                        // blinds, then door. As in Seq1, the final condition is
                                        // always true once reached, so FadeToSleep(5) always
                                        // starts.
                                        if (!seq4ConvoDone)
                                        {
                                            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq4Connor"));
                                        }

                                        else if (!seq4FoodEaten)
                                        {
                                            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq4Hungry"));
                                        }

                                        else if (!seq4FireLit)
                                        {
                                            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq4LightFire"));

                                        }

                                        else if (!seq4ReportDone)
                                        {
                                            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq4Report"));
                                        }

                                        else if (!canSleep)
                                        {
                                            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "CloseBoards"));
                                        }


                                        else if (isDoorOpen)
                                        {
                                            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "CloseDoor"));
                                        }

                                        else if (seq4ConvoDone && seq4FoodEaten && seq4FireLit && seq4ReportDone && !isDoorOpen)
                                        {

                                            if (canSleep)
                                            {
                                                StartCoroutine(GameManager.instance.uIManager.FadeToSleep(5));
                                            }



                                        }

                                    }

                                    else if (seq == Seq.Seq5)
                                    {

                                        // In Seq5 the bed does nothing until seq5CultistGone is
                                        // set. After that the player must have seen the skull and
                                        // finished the Seq5 conversation, with the door closed.
                                        // Before the skull is seen, one of two subtitles about
                                        // being watched is chosen at random.
                                        if (seq5CultistGone)
                                        {
                                            if (!seq5SkullSeen)
                                            {
                                                if (UnityEngine.Random.value > 0.5f)
                                                {
                                                    GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "BeingWatched"));
                                                }

                                                else
                                                {
                                                    GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "PresenceOutside"));
                                                }
                                            }

                                            else if (!seq5ConvoDone)
                                            {
                                                GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq5Connor"));
                                            }

                                            else if (isDoorOpen)
                                            {
                                                GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "CloseDoor"));
                                            }

                                            else
                                            {
                                                StartCoroutine(GameManager.instance.uIManager.FadeToSleep(6));


                                            }
                                        }




                                    }

                                    else if (seq == Seq.Seq6)
                                    {

                                        // Seq6 calls casserole.StopPS before switching to eating
                                        // in bed and returning.
                                        if (GameManager.instance.itemPickUp.inHandCasserole)
                                        {
                                            casserole.StopPS();
                                            StartCoroutine(GameManager.instance.uIManager.FadeFromFpsToEatingInBed());
                                            return;
                                        }

                                        if (!seq6FoodEaten)
                                        {
                                            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq4Hungry"));
                                        }

                                        else if (!seq6ReportDone)
                                        {
                                            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq4Report"));
                                        }

                                        else if (!seq6FireLit)
                                        {
                                            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq4LightFire"));

                                        }


                                        else if (isDoorOpen)
                                        {
                                            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "CloseDoor"));
                                        }

                                        else if (!seq6ConnorConvoDone)
                                        {
                                            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq6ConnnorOnLine"));
                                        }

                                        else if (seq6BillyOpened && seq6FoodEaten && seq6ReportDone && !isDoorOpen)
                                        {
                                            // The last branch also needs seq6BillyOpened, which
                                            // none of the hints above covers. If it is false,
                                            // every earlier hint is skipped and the click has no
                                            // effect. Seq6 does not check the blinds.
                                            StartCoroutine(GameManager.instance.uIManager.FadeToSleep(7));



                                        }

                                    }

                                    else if (seq == Seq.Seq8)
                                    {

                                        // In Seq8 the bed first asks for the camp check until
                                        // seq8FlashWentOff is set. After that, it clears the
                                        // control hint and moves the player under the bed, until
                                        // seq8TriggerJumpScare is set.
                                        if (!seq8FlashWentOff)
                                        {
                                            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq8CheckCamp"));
                                        }

                                        else if (!seq8TriggerJumpScare)
                                        {
                                            GameManager.instance.uIManager.controlsText.text = "";
                                            StartCoroutine(GameManager.instance.uIManager.FadeFromFpsToUnderBed());
                                        }





                                    }

                                }

                                else if (hit.collider.gameObject == thermometerCollider && hit.distance < 1.8f)
                                {

                                    // Seq1 through Seq6 each read their own temperature field and
                                    // append it after a space with a °F suffix. For example, a
                                    // seq1Temp of 28 shows the CheckTemp text followed by ' 28°F'.
                                    // Seq7 and Seq8 show nothing.
                                    if (seq == Seq.Seq1)
                                    {
                                        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "CheckTemp") + " " + seq1Temp.ToString() + "°F");
                                    }

                                    else if (seq == Seq.Seq2)
                                    {
                                        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "CheckTemp") + " " + seq2Temp.ToString() + "°F");
                                    }

                                    else if (seq == Seq.Seq3)
                                    {
                                        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "CheckTemp") + " " + seq3Temp.ToString() + "°F");
                                    }

                                    else if (seq == Seq.Seq4)
                                    {
                                        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "CheckTemp") + " " + seq4Temp.ToString() + "°F");
                                    }

                                    else if (seq == Seq.Seq5)
                                    {
                                        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "CheckTemp") + " " + seq5Temp.ToString() + "°F");
                                    }

                                    else if (seq == Seq.Seq6)
                                    {
                                        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "CheckTemp") + " " + seq6Temp.ToString() + "°F");
                                    }

                                }

                                else if (hit.collider.gameObject == radio.gameObject && hit.distance < 1.8f)
                                {
                                    // The radio object switches between Play and Stop based on
                                    // radio.isStopped. Unlike the appliances, it has no Seq7
                                    // outage message, only the generator prompt.
                                    if (!isGeneratorOn)
                                    {
                                        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "GeneratorOn"));
                                        return;
                                    }

                                    if (radio.isStopped)
                                    {
                                        radio.Play();
                                    }

                                    else
                                    {
                                        radio.Stop();
                                    }


                                }

                                else if (hit.collider.gameObject == osborneFireFinder.gameObject && hit.distance < 1.8f)
                                {
                                    // The fire-finder lines play only in stage Seq1. Other stages
                                    // ignore the click.
                                    if (seq == Seq.Seq1)
                                    {
                                        StartCoroutine(OsborneSubs());
                                    }

                                }

                    }
                }
            }

            // The hover check casts the same ray again and runs every frame, click or not. In Seq1
            // to Seq4 it only shows the Sleep hint, while the other stages use the branch below
            // with its right-click hide.
            if (seq == Seq.Seq1 || seq == Seq.Seq2 || seq == Seq.Seq3 || seq == Seq.Seq4)
            {
                        // Bed controls
                        if (Physics.Raycast(ray, out hit, 20f, layerMask))
                        {
                            if (!GameManager.instance.uIManager.inTransition)
                            {

                                // BED
                                if (hit.collider.gameObject == bed && hit.distance < 1.8f)
                                {
                                    
                                    if (!GameManager.instance.uIManager.inTransition)
                                    {
                                        pointingAtBed = true;

                                        GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "Sleep");
                                    }

                                }

                                else
                                {
                                    // pointingAtBed makes the hint clear only once when the ray
                                    // leaves the bed, rather than every frame, which would also
                                    // wipe other hints such as the fridge's crouch text. If the
                                    // ray hits nothing, this branch is not reached and the hint
                                    // stays until a non-bed collider is hit.
                                    if (pointingAtBed)
                                    {
                                        pointingAtBed = false;

                                        GameManager.instance.uIManager.controlsText.text = "";
                                    }

                                }
                            }

                        }


            }

            else
            {
                // Bed controls
                if (Physics.Raycast(ray, out hit, 20f, layerMask))
                {
                    
                    if (!GameManager.instance.uIManager.inTransition)
                    {

                        // BED
                        if (hit.collider.gameObject == bed && hit.distance < 1.8f)
                        {
                            if (!GameManager.instance.uIManager.inTransition)
                            {
                                pointingAtBed = true;

                                GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "SleepHide");
                                // Right-click is read here, inside the hover block. Hiding under
                                // the bed therefore needs the ray on the bed within 1.8 units, in
                                // stages outside Seq1, Seq2, Seq3 and Seq4.
                                if (GameManager.instance.inputHandler.mouseRightClickDown)
                                {
                                    // inTransition is set by hand before the coroutine starts.
                                    // While it stays true, this block and every click branch are
                                    // skipped, so the under-bed fade cannot start twice.
                                    GameManager.instance.uIManager.inTransition = true;
                                    GameManager.instance.uIManager.controlsText.text = "";
                                    StartCoroutine(GameManager.instance.uIManager.FadeFromFpsToUnderBed());

                                }
                            }

                        }
                        else
                        {
                            if (pointingAtBed)
                            {
                                pointingAtBed = false;

                                GameManager.instance.uIManager.controlsText.text = "";
                            }

                        }
                    }

                }

            }

        }

        else if (state == State.OnChair)
        {
            // While a conversation runs, nothing in the chair state reacts, including space to
            // stand up.
            if (GameManager.instance.isConversing)
            {
                return;
            }


            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(GameManager.instance.inputHandler.mousePosition), out hit, 20f, layerMask))
            {
                // Check if left mouse button is clicked
                if (GameManager.instance.inputHandler.mouseLeftClickDown)
                {
                    if (!GameManager.instance.uIManager.inTransition)
                    {
                        // Computer
                        if (hit.collider.gameObject == computer && hit.distance < 1.8f)
                        {
                            if (!isGeneratorOn)
                            {

                                if (seq == Seq.Seq7 && seq7PowerOut)
                                {
                                    GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq7PowerOut"));

                                }

                                else
                                {
                                    GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "GeneratorOn"));

                                }

                                return;
                            }

                            else
                            {
                                // Entering the computer clears the hint, starts FadeToComputerUI
                                // and switches to InComputer. The return skips the stand-up check
                                // for this frame.
                                GameManager.instance.uIManager.controlsText.text = "";
                                StartCoroutine(GameManager.instance.uIManager.FadeToComputerUI());
                                state = State.InComputer;
                                return;
                            }



                        }

                        // Radio
                        else if (hit.collider.gameObject == radioCollider && hit.distance < 1.8f && !GameManager.instance.isConversing)
                        {
                            // The radio checks the Seq7 outage first and then the generator, and
                            // either one returns. On success the state becomes OnRadio and
                            // StartRadio runs; from the next frame the OnRadio branch eases the
                            // seated camera toward the radio.
                            if (seq == Seq.Seq7 && seq7PowerOut)
                            {
                                GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq7PowerOut"));

                                return;
                            }

                            if (!isGeneratorOn)
                            {
                                GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "GeneratorOn"));

                                return;
                            }
                            state = State.OnRadio;
                            StartRadio();
                            return;
                        }
                    }
                }
            }

            // Standing up requires canGetUpFromChair and no running fade. It sets state Inside at
            // once and retags the table 'Clickable', undoing the Untagged set when the player sat
            // down.
            if (GameManager.instance.inputHandler.spaceInput)
            {
                if (!GameManager.instance.uIManager.inTransition && canGetUpFromChair)
                {
                    StartCoroutine(GameManager.instance.uIManager.FadeToFPSTower());
                    state = State.Inside;
                    GameManager.instance.uIManager.controlsText.text = "";
                    table.tag = "Clickable";
                }

            }
        }

        else if (state == State.InComputer)
        {
            // ZOMBIE GAME PC CONTROL

            if (Input.GetKeyDown(KeyCode.Escape) && !GameManager.instance.uIManager.inTransition && GameManager.instance.uIManager.computerManager.zombieFocused && !GameManager.instance.uIManager.computerManager.zombieFullScreen)
            {
                // Escape removes one layer per press: fullscreen first, then focus, then leaving
                // the computer. For example, starting focused in fullscreen and judging by this
                // method's flags: press 1 exits fullscreen, press 2 clears zombieFocused, and
                // press 3, if canGetup is true, closes the game window and returns to the chair.
                Debug.Log("Exit focus");
                GameManager.instance.uIManager.computerManager.ShowCursor();
                GameManager.instance.uIManager.computerManager.zombieFocused = false;

                // After computerManager.ShowCursor, the system cursor is hidden and confined to
                // the game window.
                Cursor.visible = false;
                Cursor.lockState = CursorLockMode.Confined;
            }

            else if (Input.GetKeyDown (KeyCode.Escape) && !GameManager.instance.uIManager.inTransition && GameManager.instance.uIManager.computerManager.zombieFullScreen)
            {
                Debug.Log("Exit fullscreen");
                MinigameManager.instance.ExitFullScreen();
                GameManager.instance.uIManager.computerManager.zombieFullScreen = false;
            }

            else if (Input.GetKeyDown(KeyCode.Escape) && GameManager.instance.uIManager.computerManager.canGetup && !GameManager.instance.uIManager.inTransition && !GameManager.instance.uIManager.computerManager.zombieFullScreen)

            {
                Debug.Log("Exit COmputer");
                GameManager.instance.uIManager.computerManager.CloseZombieGameWindow();

                StartCoroutine(GameManager.instance.uIManager.FadeToComputer());
                state = State.OnChair;
                // Leaving the computer enables GameManager.instance.volume again and sets state
                // OnChair before the FadeToComputer fade completes.
                GameManager.instance.volume.enabled = true;
            }




            // Keyboard sounds
            if (Input.anyKeyDown)
            {
                // Any key press except the left or right mouse button plays one random keyboard
                // clip, Escape included. Random.Range with int arguments excludes the upper bound,
                // so the index runs from 0 to Length - 1.
                if (!Input.GetKeyDown(KeyCode.Mouse0) && !Input.GetKeyDown(KeyCode.Mouse1))
                {
                    keyboardAS.PlayOneShot(keyboardSounds[UnityEngine.Random.Range(0, keyboardSounds.Length)]);
                }


            }
        }

        else if (state == State.OnRadio)
        {
            // Zoom in camera
            sittingCam.fieldOfView = Mathf.Lerp(sittingCam.fieldOfView, 40, Time.deltaTime * lerpSpeed);


            // The field of view (toward 40) and the rotation both use Lerp with Time.deltaTime *
            // lerpSpeed, which closes a fixed share of the remaining gap each frame. For example,
            // lerpSpeed 3 at 60 fps covers 5% of the gap per frame, so the view eases in without
            // landing exactly. If the product reaches 1, Lerp clamps and snaps. The seated camera
            // is turned through its parent.
            Vector3 targetDir = radioLookAt.transform.position - sittingCam.transform.parent.position; // Get the direction to the target
            sittingCam.transform.parent.rotation = Quaternion.Lerp(sittingCam.transform.parent.rotation, Quaternion.LookRotation(targetDir), Time.deltaTime * lerpSpeed);

        }

        else if (state == State.OnRadioStanding)
        {
            // Zoom in camera
            GameManager.instance.fpCamera.fieldOfView = Mathf.Lerp(GameManager.instance.fpCamera.fieldOfView, 40, Time.deltaTime * lerpSpeed);

            // The standing variant rotates fpCamera itself, not a parent, aiming from the camera's
            // own position at radioLookAtStanding.
            Vector3 targetDir = radioLookAtStanding.transform.position - GameManager.instance.fpCamera.transform.position; // Get the direction to the target
            GameManager.instance.fpCamera.transform.rotation = Quaternion.Lerp(GameManager.instance.fpCamera.transform.rotation, Quaternion.LookRotation(targetDir), Time.deltaTime * lerpSpeed);

        }

        else if (state == State.OnRadioBed)
        {
            // Zoom in camera
            bedCam.fieldOfView = Mathf.Lerp(bedCam.fieldOfView, 40, Time.deltaTime * 1);


            // The bed variant uses a fixed rate of 1 instead of lerpSpeed, which is about 1.7% of
            // the remaining gap per frame at 60 fps.
            Vector3 targetDir = radioLookAtBed.transform.position - bedCam.transform.parent.position; // Get the direction to the target
            bedCam.transform.parent.rotation = Quaternion.Lerp(bedCam.transform.parent.rotation, Quaternion.LookRotation(targetDir), Time.deltaTime * 1);

        }

        else if (state == State.InBed)
        {
            // Getting out of bed needs space, no running fade and no conversation. Seq2 and Seq8
            // leave freely, and Seq5 only after seq5CanGetOutOfBed. Every other stage uses the
            // eating exit, which is refused while casserole.isEating is true.
            if (!GameManager.instance.uIManager.inTransition)
            {
                if (GameManager.instance.inputHandler.spaceInput)
                {
                    if (!GameManager.instance.isConversing)
                    {
                        if (seq == Seq.Seq2 || seq == Seq.Seq8)
                        {
                            GameManager.instance.uIManager.controlsText.text = "";
                            StartCoroutine(GameManager.instance.uIManager.FadeToFPSFromBed());

                        }

                        else if (seq == Seq.Seq5)
                        {
                            if (seq5CanGetOutOfBed)
                            {
                                GameManager.instance.uIManager.controlsText.text = "";
                                StartCoroutine(GameManager.instance.uIManager.FadeToFPSFromBed());
                            }


                        }

                        else
                        {
                            if (!casserole.isEating)
                            {
                                GameManager.instance.uIManager.controlsText.text = "";
                                StartCoroutine(GameManager.instance.uIManager.FadeToFPSFromBedEating());
                            }


                        }
                    }

                }

            }


        }

        else if (state == State.Talking)
        {
            GameManager.instance.fpCamera.fieldOfView = Mathf.Lerp(GameManager.instance.fpCamera.fieldOfView, 40, Time.deltaTime * lerpSpeed);

            // The look target defaults to parkRanger.lookHere. The seq6TalkingToBilly flag keeps
            // that same target and is tested first, so if both flags are set the park ranger is
            // used. Only seq6TalkingToBadGuy without the other flag switches to
            // badGuySeq6.lookHere.
            Vector3 targetDir = parkRanger.lookHere.transform.position - GameManager.instance.fpCamera.transform.position; // Get the direction to the target

            if (seq6TalkingToBilly)
            {
                targetDir = parkRanger.lookHere.transform.position - GameManager.instance.fpCamera.transform.position; // Get the direction to the target

            }

            else if (seq6TalkingToBadGuy)
            {
                targetDir = badGuySeq6.lookHere.transform.position - GameManager.instance.fpCamera.transform.position; // Get the direction to the target
            }

            GameManager.instance.fpCamera.transform.rotation = Quaternion.Lerp(GameManager.instance.fpCamera.transform.rotation, Quaternion.LookRotation(targetDir), Time.deltaTime * lerpSpeed);



        }

        else if (state == State.UnderBed)
        {
            // Under the bed, space leaves only until seq8SeenUnderBed is set; after that this
            // state offers no exit. A shout detected by micProcess is only logged.
            if (!GameManager.instance.uIManager.inTransition)
            {
                if (!seq8SeenUnderBed)
                {
                    if (GameManager.instance.inputHandler.spaceInput)
                    {
                        StartCoroutine(GameManager.instance.uIManager.FadeToFPSFromUnderBed());

                    }

                    if (micProcess.shouted)
                    {
                        print("Player shouted under the bed");
                    }
                }



            }


        }
    
        // The radio blink runs after the state branches for every state, while isRadioBlinking is
        // set and no earlier return happened this frame.
        if (isRadioBlinking)
        {
            blinkingTimer += Time.deltaTime;

            // Each time the timer passes one second, it resets to zero, re-arms the four one-shot
            // flags and plays one beep.
            if (blinkingTimer > 1)
            {
                blinkingTimer = 0;
                blink1once = true;
                blink2once = true;
                blink3once = true;
                blink4once = true;

                radioBeepAS.Play();

            }

            // Within each cycle the light turns on at 0.09 s, off at 0.15 s, on at 0.21 s and off
            // at 0.28 s, then stays off until the next beep. Because this is an else-if chain, at
            // most one step fires per frame: a 0.2 s frame that crosses three thresholds fires one
            // step, and the rest follow on later frames. The reset frame fires none, since 0
            // passes no threshold.
            if (blinkingTimer > 0.09f && blink1once)
            {
                blink1once = false;
                TurnOnRadioLight();
            }

            else if (blinkingTimer > 0.15f && blink2once)
            {
                TurnOffRadioLight();
                blink2once = false;
            }

            else if (blinkingTimer > 0.21f && blink3once)
            {
                TurnOnRadioLight();
                blink3once = false;
            }

            else if (blinkingTimer > 0.28f && blink4once)
            {
                TurnOffRadioLight();
                blink4once = false;
            }
            
        }
    }

    }
