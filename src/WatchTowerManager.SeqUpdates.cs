/*
 * Per-frame logic for stages 3 to 8 of the watchtower sequence, plus the door-opening handler.
 * Each SeqNUpdate reads input, the player's `state` and what the camera sees, then sets boolean
 * flags on this partial class. Coroutines started here, such as cooking, microwaving, getting out
 * of bed and the subtitle chains, run timed steps and set more flags that later updates read.
 * Clicks are handled by a ray from the mouse position against `layerMask`, gated on a
 * left-click-down and no UI transition. "Seen" means the point's viewport z is positive and both x
 * and y fall strictly inside 0 to 1.
 */
using System.Collections;
using System.Collections.Generic;
using CameraFilterPack;
using DG.Tweening;
using EasyRoads3Dv3;
using PathCreation;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class WatchTowerManager : MonoBehaviour
{
	#region Seq3

	/// <summary>
	/// While `seq3CanGetOff` holds, Space starts the fade back to first person. The flag is cleared
	/// in the same frame, so one press starts only one fade.
	/// </summary>
	public void Seq3Update()
	{
		if (seq3CanGetOff)
		{
			if (Input.GetKeyDown(KeyCode.Space))
			{
				StartCoroutine(GameManager.instance.uIManager.FadeToFPSCoffee());
				seq3CanGetOff = false;
				// The mug component reached through GameManager is switched off here, so nothing
				// more can be done with it during the fade.
				GameManager.instance.watchTowerManager.mug.enabled = false;
			}
		}
	}

	#endregion

	#region Seq4

	/// <summary>
	/// Inside, clicks build the casserole, put it in the oven or store it in the fridge. In bed,
	/// clicks eat from it. The checks run in a fixed order and some of them return early, so
	/// reordering them changes what a click does.
	/// </summary>
	public void Seq4Update()
	{
		if (state == State.Inside)
		{
			// The ray reaches 20 units, but every branch below also requires a hit distance under
			// 1.8, so 1.8 is the real reach for these actions.
			if (Physics.Raycast(Camera.main.ScreenPointToRay(GameManager.instance.inputHandler.mousePosition), out var hitInfo, 20f, layerMask) && GameManager.instance.inputHandler.mouseLeftClickDown && !GameManager.instance.uIManager.inTransition)
			{
				Debug.Log(hitInfo.collider.gameObject.name);
				if (hitInfo.collider.gameObject == casserole.gameObject && hitInfo.distance < 1.8f)
				{
					// Once every ingredient is in, clicks on the casserole are ignored.
					if (casserole.allIngredientsIn)
					{
						return;
					}

					// An empty hand on a casserole that is not empty shows a hint and falls
					// through. None of the ingredient branches match an empty hand, and the check
					// at the end needs an empty casserole, so nothing else happens.
					if (!GameManager.instance.itemPickUp.inHand && !casserole.casseroleEmpty)
					{
						GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "MissingIngredient1"), 5f);
					}

					// Until the conversation is done, holding any food only shows a subtitle and
					// returns, so no ingredient can be added before then.
					if (!seq4ConvoDone && (GameManager.instance.itemPickUp.inHandCheese || GameManager.instance.itemPickUp.inHandTomato || GameManager.instance.itemPickUp.inHandSauce || GameManager.instance.itemPickUp.inHandPasta || GameManager.instance.itemPickUp.inHandPepperoni || GameManager.instance.itemPickUp.inHandFridgeFood))
					{
						GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "HungryButReport"), 5f);
						return;
					}

					// The five ingredient branches differ only in the flag they clear and the Set
					// call they make. Each one empties the hand, lowers the held count, detaches
					// and hides the held item, lights the casserole and clears the prompt. Because
					// they form an else-if chain, one click adds at most one ingredient, checked
					// from cheese down to pepperoni.
					if (GameManager.instance.itemPickUp.inHandCheese)
					{
						GameManager.instance.itemPickUp.inHand = false;
						GameManager.instance.itemPickUp.inHandCount--;
						GameManager.instance.itemPickUp.currentItem.transform.parent = null;
						GameManager.instance.itemPickUp.currentItem.gameObject.SetActive(false);
						GameManager.instance.itemPickUp.inHandCheese = false;
						casserole.pointLight.SetActive(true);
						casserole.SetCheese();
						GameManager.instance.uIManager.controlsText.text = "";
					}
					else if (GameManager.instance.itemPickUp.inHandTomato)
					{
						GameManager.instance.itemPickUp.inHand = false;
						GameManager.instance.itemPickUp.inHandCount--;
						GameManager.instance.itemPickUp.currentItem.transform.parent = null;
						GameManager.instance.itemPickUp.currentItem.gameObject.SetActive(false);
						GameManager.instance.itemPickUp.inHandTomato = false;
						casserole.pointLight.SetActive(true);
						casserole.SetTomato();
						GameManager.instance.uIManager.controlsText.text = "";
					}
					else if (GameManager.instance.itemPickUp.inHandSauce)
					{
						GameManager.instance.itemPickUp.inHand = false;
						GameManager.instance.itemPickUp.inHandCount--;
						GameManager.instance.itemPickUp.currentItem.transform.parent = null;
						GameManager.instance.itemPickUp.currentItem.gameObject.SetActive(false);
						GameManager.instance.itemPickUp.inHandSauce = false;
						casserole.pointLight.SetActive(true);
						casserole.SetSauce();
						GameManager.instance.uIManager.controlsText.text = "";
					}
					else if (GameManager.instance.itemPickUp.inHandPasta)
					{
						GameManager.instance.itemPickUp.inHand = false;
						GameManager.instance.itemPickUp.inHandCount--;
						GameManager.instance.itemPickUp.currentItem.transform.parent = null;
						GameManager.instance.itemPickUp.currentItem.gameObject.SetActive(false);
						GameManager.instance.itemPickUp.inHandPasta = false;
						casserole.pointLight.SetActive(true);
						casserole.SetPasta();
						GameManager.instance.uIManager.controlsText.text = "";
					}
					else if (GameManager.instance.itemPickUp.inHandPepperoni)
					{
						GameManager.instance.itemPickUp.inHand = false;
						GameManager.instance.itemPickUp.inHandCount--;
						GameManager.instance.itemPickUp.currentItem.transform.parent = null;
						GameManager.instance.itemPickUp.currentItem.gameObject.SetActive(false);
						GameManager.instance.itemPickUp.inHandPepperoni = false;
						casserole.pointLight.SetActive(true);
						casserole.SetPepperoni();
						GameManager.instance.uIManager.controlsText.text = "";
					}
					else if (GameManager.instance.itemPickUp.inHandFridgeFood && GameManager.instance.itemPickUp.inHand)
					{
						if (Random.value > 0.5f)
						{
							GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "WrongIngredient1"), 5f);
						}
						else
						{
							GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "WrongIngredient2"), 5f);
						}
					}

					// An empty hand on an empty casserole starts the two-line intro. This check
					// also runs right after an ingredient is dropped, because that clears
					// `inHand`, so whether it fires then depends on what the Set call left in
					// `casseroleEmpty`.
					if (!GameManager.instance.itemPickUp.inHand && casserole.casseroleEmpty)
					{
						StartCoroutine(CasseroleFirstSub());
					}
				}
				else if (hitInfo.collider.gameObject == stoveInsideCollider && GameManager.instance.itemPickUp.inHandCasserole && ovenDoorOpen && hitInfo.distance < 1.8f)
				{
					// The casserole is snapped to the oven slot and made unpickable until
					// CookingTimer makes it pickable again. The fridge collider is switched off so
					// the fridge branch cannot take it back.
					casserole.isPickable = false;
					casserole.transform.parent = null;
					casserole.transform.position = insideStovePosition.transform.position;
					casserole.transform.rotation = insideStovePosition.transform.rotation;
					casseroleInsideStoveAS.Play();
					seq4CasseroleInsideStove = true;
					GameManager.instance.itemPickUp.inHand = false;
					GameManager.instance.itemPickUp.inHandCount--;
					GameManager.instance.itemPickUp.inHandCasserole = false;
					casseroleColliderInsideFridge.enabled = false;
				}
				else if (hitInfo.collider.gameObject == casseroleColliderInsideFridge.gameObject && hitInfo.distance < 1.8f && GameManager.instance.itemPickUp.inHandCasserole && seq4FoodEaten)
				{
					casseroleInsideFridgeAS.Play();
					casserole.transform.parent = casseroleParentInsideFridge;
					casserole.transform.localPosition = Vector3.zero;
					casserole.transform.localEulerAngles = Vector3.zero;
					GameManager.instance.itemPickUp.inHand = false;
					GameManager.instance.itemPickUp.inHandCount--;
					GameManager.instance.itemPickUp.inHandCasserole = false;
					casseroleColliderInsideFridge.enabled = false;
				}
			}
		}
		else if (state == State.InBed && Physics.Raycast(Camera.main.ScreenPointToRay(GameManager.instance.inputHandler.mousePosition), out var hitInfo2, 20f, layerMask) && GameManager.instance.inputHandler.mouseLeftClickDown && !GameManager.instance.uIManager.inTransition && hitInfo2.collider.gameObject == casserole.gameObject && hitInfo2.distance < 1.8f)
		{
			// Each bed click calls Eat. Reaching `finishedInt` 4 marks the meal as eaten, which
			// unlocks the fridge branch above. Seq6 compares the same counter with 8.
			casserole.Eat();
			if (casserole.finishedInt == 4)
			{
				seq4FoodEaten = true;
			}
		}
	}

	/// <summary>
	/// Plays two subtitles in a row. The 3-second wait matches the first line's 3-second display,
	/// so the second line follows straight after it.
	/// </summary>
	IEnumerator CasseroleFirstSub()
	{
		GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Starving"), 3f);
		yield return new WaitForSeconds(3f);
		GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Recipe"), 5f);
	}

	/// <summary>
	/// Starts the stand conversation alongside, then waits at least 30 seconds. After that it polls
	/// every frame until the player is Inside and `seq4ReportDone` is set. For example, a report
	/// finished at 10 s still gives the oven-done sound at 30 s, while a report finished at 45 s
	/// gives it on the first frame after 45 s on which the player is Inside.
	/// </summary>
	IEnumerator CookingTimer()
	{
		StartCoroutine(TriggerSeq4StandConvo());
		yield return new WaitForSeconds(30f);
		bool waitTillInside = true;
		while (waitTillInside)
		{
			if (state == State.Inside && state != State.OnChair && state != State.InComputer && seq4ReportDone)
			{
				waitTillInside = false;
			}
			yield return null;
		}
		// The oven stays locked until the done clip has played through, because the wait below
		// uses the clip's own length.
		ovenDoneAS.Play();
		yield return new WaitForSeconds(ovenDoneAS.clip.length);
		seq4OvenLocked = false;
		// Hiding the stove collider stops further oven clicks from hitting it. Emission is turned
		// off and the running sound fades before the casserole is finished and becomes pickable
		// again.
		stoveInsideCollider.SetActive(false);
		ovenMaterial.DisableKeyword("_EMISSION");
		StartCoroutine(FadeAudioSource.FadeToZeroAndReset(ovenRunningAS, 1f, 0f));
		casserole.FinishBaking();
		seq4CasseroleInsideStove = false;
		casserole.isPickable = true;
		// Two flags are set. `seq4FoodJustCooked` and `seq4FoodCooked` are both turned on here,
		// and this method clears neither.
		seq4FoodJustCooked = true;
		seq4FoodCooked = true;
	}

	#endregion

	#region Seq5

	public void Seq5Update()
	{
		// Works out whether the cultist's view point is on screen in the first-person camera. The
		// result is stored in a field, so other code can read it between updates.
		Vector3 cultistViewport = GameManager.instance.fpCamera.WorldToViewportPoint(cultist.viewPoint.position);
		seq5cultistOnScreen = (cultistViewport.z > 0f && cultistViewport.x > 0f && cultistViewport.x < 1f && cultistViewport.y > 0f && cultistViewport.y < 1f);
		// This scare is armed by OpenDoor and fires once. It is skipped while the cultist is in
		// area A or F, and the variant depends on the cultist's state: Hiding gives the near hunt,
		// Walking the far hunt, and anything else the plain hunt.
		if (seq5TriggerJumpScareWhenLook && seq5cultistOnScreen && cultist.area != Cultist.Area.A && cultist.area != Cultist.Area.F)
		{
			seq5TriggerJumpScareWhenLook = false;
			if (cultist.state == Cultist.State.Hiding)
			{
				HuntTriggeredNear();
			}
			else if (cultist.state == Cultist.State.Walking)
			{
				HuntTriggeredFar();
				Debug.Log("line 2689");
			}
			else
			{
				HuntTriggered();
				Debug.Log("line 2695");
			}
		}
		// The downstairs scare applies only while the cultist is in area F and then on screen.
		if (seq5TriggerJumpScareDownStairs && seq5cultistOnScreen && cultist.area == Cultist.Area.F)
		{
			seq5TriggerJumpScareDownStairs = false;
			HuntTriggered();
			Debug.Log("line 2701");
		}
		if (!seq5HarpPlayed)
		{
			// Triggers when the bed camera looks up past -50 on x with y strictly between 10 and
			// 50. For example, x -30 with y 20 triggers, while x -60 or y 55 does not.
			if (bedMovingCamSeq5.xRotation > -50f && bedMovingCamSeq5.yRotation > 10f && bedMovingCamSeq5.yRotation < 50f)
			{
				// Setting the flag before starting BedGetUp stops repeat starts. BedGetUp checks
				// the look again after 0.5 s and clears the flag if the player looked away, which
				// re-arms this check.
				seq5HarpPlayed = true;
				StartCoroutine(BedGetUp());
			}
			// Before the harp plays, the cultist's flashlight switches off with a sound as soon as
			// its view point enters the in-bed camera's view.
			if (cultistFlashlight.activeSelf)
			{
				Vector3 flashlightViewport = playerInBedSeq5Camera.WorldToViewportPoint(cultist.flashLightViewPoint.position);
				bool flashlightOnScreen = flashlightViewport.z > 0f && flashlightViewport.x > 0f && flashlightViewport.x < 1f && flashlightViewport.y > 0f && flashlightViewport.y < 1f;
				if (flashlightOnScreen)
				{
					cultistFlashlightOffAS.Play();
					cultistFlashlight.SetActive(false);
				}
			}
		}
		// While haunting, the cultist is steered toward the player every frame. Within 1.5 units
		// its NavMesh agent is switched off, so it stops moving, and the run jumpscare starts once
		// because the haunting flag is cleared. The far variant also fades the haunting loop.
		if (seq5JumpscareHaunting && !seq5WaitForFarScare)
		{
			cultist.FollowPlayer();
			if (Vector3.Distance(cultist.transform.position, GameManager.instance.playerFP.transform.position) < 1.5f)
			{
				seq5JumpscareHaunting = false;
				cultist.navMeshAgent.enabled = false;
				StartCoroutine(PerformJumpscareAtRun());
				if (seq5FarJumpscare)
				{
					StartCoroutine(FadeAudioSource.StartFade(hauntingAS, 2f, 0.01f, 0f));
				}
			}
		}
	}

	/// <summary>
	/// Debounces the look trigger by 0.5 s. If the look still holds, it starts the cultist, plays
	/// the harp and stops the whistling. The get-up prompt and `seq5CanGetOutOfBed` follow 1.5 s
	/// later, and the piano and ambience loop 3.5 s after that, 5.5 s in total.
	/// </summary>
	private IEnumerator BedGetUp()
	{
		yield return new WaitForSeconds(0.5f);
		if (bedMovingCamSeq5.xRotation > -50f && bedMovingCamSeq5.yRotation > 10f && bedMovingCamSeq5.yRotation < 50f)
		{
			cultist.StartWalkingEarly();
			harpAS.Play();
			whistlingAS.Stop();
			yield return new WaitForSeconds(1.5f);
			GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "GetUp");
			seq5CanGetOutOfBed = true;
			yield return new WaitForSeconds(3.5f);
			seq5PainoAS.Play();
			ambLoopAS.Play();
		}
		else
		{
			seq5HarpPlayed = false;
		}
	}

	#endregion

	#region Seq6

	public void Seq6Update()
	{
		// Once the stand is in the player's hands the hiker's flare goes up, and the stand may be left.
		if (!seq6BinoCleaned && !GameManager.instance.uIManager.inTransition)
		{
			seq6BinoCleaned = true;
			StartCoroutine(ShootFlareGun());
		}
		// Leaving the binoculars needs both `seq6CanGetOff` and the cleaned flag. The flag is
		// cleared with the fade so one press starts one fade.
		if (seq6CanGetOff && Input.GetKeyDown(KeyCode.Space) && seq6BinoCleaned)
		{
			StartCoroutine(GameManager.instance.uIManager.FadeToFPSFromBino());
			seq6CanGetOff = false;
		}
		if (state == State.OutsideDownstairs)
		{
			Vector3 badGuyViewport = GameManager.instance.fpCamera.WorldToViewportPoint(badGuySeq6.viewPoint.position);
			seq6BadGuyOnScreen = (badGuyViewport.z > 0f && badGuyViewport.x > 0f && badGuyViewport.x < 1f && badGuyViewport.y > 0f && badGuyViewport.y < 1f);
			// The bad guy's jumpscare fires once, and only after he has appeared, while the player
			// stands in the conversation trigger and sees him.
			if (seq6BadGuyOnScreen && !seq6BadGuyJumpscareDone && seq6BadGuyAppeared && seq6PlayerInConvoTrigger)
			{
				seq6BadGuyJumpscareDone = true;
				StartCoroutine(BadGuyJumpscare());
			}
		}
		else if (state == State.Inside)
		{
			// The microwave branch needs the door open, the casserole in hand and the casserole
			// cold. Unlike Seq4, this branch has no distance check beyond the ray's 20 units.
			if (Physics.Raycast(Camera.main.ScreenPointToRay(GameManager.instance.inputHandler.mousePosition), out var hitInfo, 20f, layerMask) && GameManager.instance.inputHandler.mouseLeftClickDown && !GameManager.instance.uIManager.inTransition && hitInfo.collider.gameObject == casseroleColliderInsideMicrowave.gameObject && microwaveDoorOpen && GameManager.instance.itemPickUp.inHandCasserole && casserole.isCold)
			{
				casserole.isPickable = false;
				// The casserole is parented to the microwave collider with a zero local pose and
				// becomes unpickable until StartMicrowave ends. Switching off the collider stops a
				// second drop.
				casserole.transform.parent = casseroleColliderInsideMicrowave.transform;
				casserole.transform.localPosition = Vector3.zero;
				casserole.transform.localEulerAngles = Vector3.zero;
				casseroleInsideMicrowaveAS.Play();
				seq6CasseroleInsideMicrowave = true;
				GameManager.instance.itemPickUp.inHand = false;
				GameManager.instance.itemPickUp.inHandCount--;
				GameManager.instance.itemPickUp.inHandCasserole = false;
				casseroleColliderInsideMicrowave.enabled = false;
			}
		}
		else if (state == State.InBed && Physics.Raycast(Camera.main.ScreenPointToRay(GameManager.instance.inputHandler.mousePosition), out var hitInfo2, 20f, layerMask) && GameManager.instance.inputHandler.mouseLeftClickDown && !GameManager.instance.uIManager.inTransition && hitInfo2.collider.gameObject == casserole.gameObject && hitInfo2.distance < 1.8f)
		{
			casserole.Eat();
			// The meal counts as eaten at `finishedInt` 8. The wood storage, wood pickup and
			// downstairs blocker change here only if the report is already done; otherwise this
			// branch sets only `seq6FoodEaten`.
			if (casserole.finishedInt == 8)
			{
				seq6FoodEaten = true;
				if (seq6ReportDone)
				{
					woodStorage.GetComponent<BoxCollider>().enabled = true;
					canPickUpWood = true;
					seq6DownstairsBlocker.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Runs the microwave for a fixed 20 seconds. At the end it stops the loop, plays the end sound
	/// and hides the cooking plane, then marks the casserole warm and pickable and calls PlayPS on
	/// it.
	/// </summary>
	private IEnumerator StartMicrowave()
	{
		seq6MicrowaveOn = true;
		microwaveLoopAS.Play();
		microwaveCookingPlane.SetActive(true);
		microwaveLight.SetActive(true);
		yield return new WaitForSeconds(20f);
		microwaveLoopAS.Stop();
		microwaveEndAS.Play();
		microwaveCookingPlane.SetActive(false);
		seq6MicrowaveOn = false;
		casserole.isCold = false;
		casserole.isPickable = true;
		casserole.PlayPS();
	}

	#endregion

	#region Seq7

	public void Seq7Update()
	{
		// Reacts to a click within 2 units on the pee trigger while it is not already running.
		if (Physics.Raycast(Camera.main.ScreenPointToRay(GameManager.instance.inputHandler.mousePosition), out var hitInfo, 20f, layerMask) && GameManager.instance.inputHandler.mouseLeftClickDown && !GameManager.instance.uIManager.inTransition && hitInfo.distance < 2f && hitInfo.collider.gameObject == seq7peeTrigger.gameObject && !seq7peeTrigger.isPeeing)
		{
			if (!seq7CanPee)
			{
				return;
			}
			// Clicking while not hidden inside the porta-potty shows a subtitle. The first click
			// from inside starts peeing and removes the stairs trigger and block, and any later
			// click shows a different subtitle. Both subtitles use ShowSubAndClose's default
			// duration.
			if (!portaPotty.playerHiddenInside)
			{
				GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "DoorWasOpen"));
			}
			else if (!seq7Peed)
			{
				seq7Peed = true;
				peeStairsTrigger.SetActive(false);
				peeStairsBlock.SetActive(false);
				seq7peeTrigger.StartPee();
			}
			else
			{
				GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "IWasDoneWithIt"));
			}
		}
	}

	#endregion

	#region Seq8

	public void Seq8Update()
	{
		if (state == State.OutsideUpstairs)
		{
			if (!seq8CultSeen)
			{
				// The cult counts as seen only through active binoculars zoomed below a 12-degree
				// field of view with `cultViewpoint` on screen. It fires once and starts
				// Seq8CultSeen.
				Vector3 cultViewport = GameManager.instance.fpCamera.WorldToViewportPoint(cultViewpoint.position);
				bool cultOnScreen = cultViewport.z > 0f && cultViewport.x > 0f && cultViewport.x < 1f && cultViewport.y > 0f && cultViewport.y < 1f;
				if (bino.binocularsActive && GameManager.instance.fpCamera.fieldOfView < 12f && cultOnScreen)
				{
					seq8CultSeen = true;
					StartCoroutine(Seq8CultSeen());
				}
			}
			// Space mounts only before the flash goes off, and Space dismounts only after it.
			// Because these two states exclude each other, one press cannot both mount and
			// dismount.
			if (inMountArea && !mounted && !seq8FlashWentOff && seq8CultSeen && canMount && Input.GetKeyDown(KeyCode.Space))
			{
				Debug.Log("1");
				mounted = true;
				bino.BinoDownForce();
				StartCoroutine(GameManager.instance.uIManager.FadeToMount());
			}
			if (seq8FlashWentOff && mounted && Input.GetKeyDown(KeyCode.Space))
			{
				Debug.Log("2");
				mounted = false;
				StartCoroutine(GameManager.instance.uIManager.FadeBackFromMount());
			}
		}
		if (seq8LookAtCultist)
		{
			// Aims 0.8 units above the cultist and 0.2 units toward world minus Z. Lerping with
			// `deltaTime` times 10 eases the camera in, which at 60 fps covers about a sixth of
			// the remaining angle per frame.
			Vector3 toCultist = cultistSeq8.transform.position + (Vector3.up * 0.8f - Vector3.forward * 0.2f) - GameManager.instance.fpCamera.transform.position;
			GameManager.instance.fpCamera.transform.rotation = Quaternion.Lerp(GameManager.instance.fpCamera.transform.rotation, Quaternion.LookRotation(toCultist), Time.deltaTime * 10f);
		}
		if (seq8LookAtCultistDone && !seq8TriggerJumpScare)
		{
			// Visibility in this part is tested at a point 1.4 units above the cultist's position.
			// DrawLine shows that point only in the editor's scene view.
			Vector3 cultistViewport = GameManager.instance.fpCamera.WorldToViewportPoint(cultistSeq8.transform.position + Vector3.up * 1.4f);
			Debug.DrawLine(cultistSeq8.transform.position, cultistSeq8.transform.position + Vector3.up * 1.4f, Color.red);
			bool cultistOnScreen = cultistViewport.z > 0f && cultistViewport.x > 0f && cultistViewport.x < 1f && cultistViewport.y > 0f && cultistViewport.y < 1f;
			if ((state == State.OutsideUpstairs || state == State.OutsideDownstairs) && !portaPotty.playerHiddenInside)
			{
				// The player is caught when sharing the cultist's area, other than F, while the
				// cultist is on screen or already chasing. The cast compares the two enums by
				// their numeric values.
				if ((cultistSeq8.area == CultistSeq8.Area.A || cultistSeq8.area == CultistSeq8.Area.B || cultistSeq8.area == CultistSeq8.Area.C || cultistSeq8.area == CultistSeq8.Area.D || cultistSeq8.area == CultistSeq8.Area.E || cultistSeq8.area == CultistSeq8.Area.G || cultistSeq8.area == CultistSeq8.Area.H || cultistSeq8.area == CultistSeq8.Area.I || cultistSeq8.area == CultistSeq8.Area.J || cultistSeq8.area == CultistSeq8.Area.K) && (cultistOnScreen || seq8JumpscareChasing) && area == (Seq8Area)cultistSeq8.area)
				{
					Seq8JumpscareInitialize();
				}
				// Neighbouring areas also count: the cultist in E with the player in D needs sight
				// or a chase, while the cultist in F with the player in D, or in D with the player
				// in E, catches the player without sight.
				if (cultistSeq8.area == CultistSeq8.Area.E && area == Seq8Area.D && (cultistOnScreen || seq8JumpscareChasing))
				{
					Seq8JumpscareInitialize();
				}
				if (cultistSeq8.area == CultistSeq8.Area.F && area == Seq8Area.D)
				{
					Seq8JumpscareInitialize();
				}
				if (cultistSeq8.area == CultistSeq8.Area.D && area == Seq8Area.E)
				{
					Seq8JumpscareInitialize();
				}
				// The chase is triggered once, either when the cultist heads for X while the
				// player is in D or when the cultist is at X while the player is in C. The second
				// case also calls UpdateHeadRig on the cultist's head with 1.
				if (cultistSeq8.isGoingToX && area == Seq8Area.D && !seq8JumpscareChaseRealise)
				{
					seq8TriggerCulsistDownstairsSounds.SetActive(true);
					seq8JumpscareChaseRealise = true;
					Seq8TriggerChase();
				}
				else if (cultistSeq8.isAtX && area == Seq8Area.C && !seq8JumpscareChaseRealise)
				{
					seq8TriggerCulsistDownstairsSounds.SetActive(true);
					seq8JumpscareChaseRealise = true;
					Seq8TriggerChase();
					cultistSeq8.UpdateHeadRig(cultistSeq8.head, 1f, 0.1f);
				}
			}
			else if (state == State.OutsideDownstairs && portaPotty.playerHiddenInside)
			{
				// While the player hides in the porta-potty, only a shout picked up by its
				// microphone with the cultist in area J gives the player away.
				if (portaPotty.micProcess.shouted && cultistSeq8.area == CultistSeq8.Area.J)
				{
					Seq8JumpscareInitialize();
				}
			}
			else if (state == State.Inside)
			{
				// Indoors, the player is caught by seeing the cultist in D through the open door,
				// or in F.
				if (isDoorOpen && cultistOnScreen && cultistSeq8.area == CultistSeq8.Area.D)
				{
					Seq8JumpscareInitialize();
				}
				else if (cultistOnScreen && cultistSeq8.area == CultistSeq8.Area.F)
				{
					Seq8JumpscareInitialize();
				}
			}
			else if (state == State.UnderBed)
			{
				// Under the bed, a shout gives the player away once, with the cultist in F or in D
				// with the door open. The cultist is then turned toward the player.
				if (micProcess.shouted && !seq8SeenUnderBed)
				{
					if (cultistSeq8.area == CultistSeq8.Area.F)
					{
						seq8SeenUnderBed = true;
						Seq8JumpscareInitialize();
						cultistSeq8.LookAtPlayerUnderBed();
					}
					else if (cultistSeq8.area == CultistSeq8.Area.D && isDoorOpen)
					{
						seq8SeenUnderBed = true;
						Seq8JumpscareInitialize();
						cultistSeq8.LookAtPlayerUnderBed();
					}
				}
			}
			else if ((state == State.OnChair || state == State.InComputer) && cultistSeq8.area == CultistSeq8.Area.F)
			{
				// The cultist reaching F pulls the player out of the chair or computer view. The
				// table is clickable again and the volume is enabled, and `state` becomes Inside
				// so the indoor rules apply from the next frame.
				GameManager.instance.uIManager.controlsText.text = "";
				table.tag = "Clickable";
				GameManager.instance.volume.enabled = true;
				StartCoroutine(GameManager.instance.uIManager.FadeFromComputerForJumpscare());
				state = State.Inside;
			}
		}
		if (seq8JumpscareHaunting && !seq8WaitForFarScare)
		{
			if (state == State.UnderBed)
			{
				// Under the bed the cultist heads for a fixed scare point, and the scare needs it
				// within 0.05 units of that point. In the open the scare fires within 1.5 units of
				// the player. Either way the agent stops, the haunting flag is cleared so the
				// scare starts once, and the far variant fades the haunting loop.
				cultistSeq8.FollowPlayerUnderBed();
				if (Vector3.Distance(cultistSeq8.transform.position, underBedJumpscarePostion.position) < 0.05f)
				{
					cultistSeq8.UpdateHeadRig(cultistSeq8.head, 0f, 0.1f);
					seq8JumpscareHaunting = false;
					cultistSeq8.navMeshAgent.enabled = false;
					StartCoroutine(Seq8PerformJumpscareUnderBed());
					if (seq8FarJumpscare)
					{
						StartCoroutine(FadeAudioSource.StartFade(hauntingAS, 2f, 0.01f, 0f));
					}
				}
			}
			else
			{
				cultistSeq8.FollowPlayer();
				if (Vector3.Distance(cultistSeq8.transform.position, GameManager.instance.playerFP.transform.position) < 1.5f)
				{
					seq8JumpscareHaunting = false;
					cultistSeq8.navMeshAgent.enabled = false;
					StartCoroutine(Seq8PerformJumpscareAtRun());
					if (seq8FarJumpscare)
					{
						StartCoroutine(FadeAudioSource.StartFade(hauntingAS, 2f, 0.01f, 0f));
					}
				}
			}
		}
		if (seq8JumpscareHaunting2)
		{
			// The crowd attacker chases the player the same way. At 1.5 units it starts its own
			// scare, with no fade.
			cultistCrowdAttacker.FollowPlayer();
			if (Vector3.Distance(cultistCrowdAttacker.transform.position, GameManager.instance.playerFP.transform.position) < 1.5f)
			{
				seq8JumpscareHaunting2 = false;
				cultistCrowdAttacker.navMeshAgent.enabled = false;
				StartCoroutine(Seq8PerformJumpscareAtRunCrowd());
			}
		}
		// After death under the bed, the moving-camera component is switched off. Each frame the
		// camera's parent turns toward the scare view point while the camera pitches toward -61
		// degrees on x.
		if (GameManager.instance.isDead && state == State.UnderBed)
		{
			movingCamUnderBed.enabled = false;
			Vector3 toScareViewPoint = underBedJumpscareViewPoint.transform.position - movingCamUnderBed.transform.parent.position;
			movingCamUnderBed.transform.parent.rotation = Quaternion.Lerp(movingCamUnderBed.transform.parent.rotation, Quaternion.LookRotation(toScareViewPoint), Time.deltaTime * 10f);
			movingCamUnderBed.transform.localRotation = Quaternion.Lerp(movingCamUnderBed.transform.localRotation, Quaternion.Euler(-61f, 0f, 0f), Time.deltaTime * 10f);
		}
		// LeftShift clears the shift hint once it has been shown.
		if (seq8ShiftSubOn && Input.GetKeyDown(KeyCode.LeftShift))
		{
			seq8ShiftSubOn = false;
			GameManager.instance.uIManager.controlsText.text = "";
		}
	}

	#endregion

	/// <summary>
	/// Rotates the door to (-90, 0, `openZ`) over 0.5 s with DOTween, plays the door sound and sets
	/// `isDoorOpen`. The rest depends on the current sequence.
	/// </summary>
	public void OpenDoor()
	{
		AmbienceSetOpenDoor();
		door.transform.DOLocalRotate(new Vector3(-90f, 0f, openZ), 0.5f);
		doorOpenAS.Play();
		isDoorOpen = true;
		if (seq == Seq.Seq5)
		{
			seq5SkullSeen = true;
			// In Seq5, if no hunt is running and the cultist has not left, all the listed loops
			// stop. Setting the mixer's "Ambience" parameter to -80 dB silences that group.
			if (!seq5JumpscareHaunting && !seq5CultistGone)
			{
				seq5AmbStopped = true;
				seq5PainoAS.Stop();
				ambLoopAS.Stop();
				harpAS.Stop();
				scaryViolinAS.Stop();
				fireAS.Stop();
				generatorRunningAS.Stop();
				fridgeRunningAS.Stop();
				whistlingAS.Stop();
				GameManager.instance.audioMixer.SetFloat("Ambience", -80f);
				// The cultist is started only on the first opening. The checks below read its area
				// and state after StartWalking and HideAroundCorner, so they see whatever those
				// calls leave.
				if (!seq5CultistWalking)
				{
					GameManager.instance.watchTowerManager.cultist.StartWalking();
					cultist.HideAroundCorner();
					seq5CultistWalking = true;
				}
				if (seq5JumpscareHaunting)
				{
					return;
				}
				// The cultist's reaction depends on its area and state. Walking in D or B makes it
				// stand and wait. Walking in E arms the look-triggered scare, and walking in F
				// arms the downstairs scare. Crouched in E starts a hunt at once, walking in C or
				// A makes it hide around the corner, and waiting after the ritual makes it stand
				// and wait.
				if (seq5CultistWalking && (cultist.area == Cultist.Area.D || cultist.area == Cultist.Area.B) && cultist.state == Cultist.State.Walking)
				{
					cultist.StandAndWait();
					seq5CultistWaiting = true;
				}
				else if (seq5CultistWalking && cultist.area == Cultist.Area.E && cultist.state == Cultist.State.Walking)
				{
					seq5TriggerJumpScareWhenLook = true;
				}
				else if (seq5CultistWalking && cultist.area == Cultist.Area.B && cultist.state == Cultist.State.Walking)
				{
					seq5TriggerJumpScareWhenLook = true;
				}
				else if (seq5CultistWalking && cultist.area == Cultist.Area.F && cultist.state == Cultist.State.Walking)
				{
					seq5TriggerJumpScareDownStairs = true;
				}
				else if (seq5CultistWalking && cultist.area == Cultist.Area.E && cultist.state == Cultist.State.Crouched)
				{
					HuntTriggeredCrouched();
				}
				else if (seq5CultistWalking && (cultist.area == Cultist.Area.C || cultist.area == Cultist.Area.A) && cultist.state == Cultist.State.Walking)
				{
					cultist.HideAroundCorner();
				}
				else if (seq5CultistWalking && cultist.state == Cultist.State.WaitingAfterRitual)
				{
					cultist.StandAndWait();
					seq5CultistWaiting = true;
				}
			}
		}
		else if (seq == Seq.Seq6 && seq6BillyOutside && !seq6BillyOpened)
		{
			// In Seq6 the first opening while Billy is outside lights him and starts the ranger
			// conversation. It also enables the ambience-down trigger and stops the violin, and
			// the flag keeps this from repeating.
			seq6BillyOpened = true;
			StartCoroutine(parkRanger.LightOnBilly());
			StartCoroutine(StartParkRangerConvo());
			seq6TriggerAmbDown.SetActive(true);
			parkRangerViolinAS.Stop();
		}
	}
}
