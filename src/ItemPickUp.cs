/*
 * Lets a first-person player pick up, carry and throw scene objects, and holds the "what is in
 * hand" state that other scripts read. Each frame Update does five things in order: toggle the
 * flashlight on F, pick up a flashlight on left click, throw the held item on G, pick up a tagged
 * item on left click, and throw the flashlight on G. A successful item throw returns early, so one
 * G press never throws both the item and the flashlight. Pickups parent the object under itemHere,
 * make its Rigidbody kinematic and set a per-type pose and flags. Throws undo this and push the
 * object along the camera's forward axis. The public methods let scripted scenes set the same
 * state without a click.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Held state has two independent slots. The flashlight slot uses flashLightItem and
/// inHandFlashlight. The item slot uses currentItem, currentItemType and inHand and holds at most
/// one object. A click on an item while inHand is true only shows the "HandsFull" subtitle.
/// </summary>
public class ItemPickUp : MonoBehaviour
{
    /// <summary>
    /// Chooses which throw branch runs on G or in DropAllItems. Click pickups and the scripted
    /// *InHand methods set it. FridgeFood covers every fridge object, and the object's name then
    /// decides which extra food flag is set.
    /// </summary>
    public enum CurrentItemType
    {
        PickupItem,
        Bag,
        Binoculars,
        Matchbox,
        Gas,
        Wood,
        Anemometer,
        Compass,
        Mug,
        Spray,
        Bucket,
        FridgeFood,
        Casserole,
        Box
    }
	
	/// <summary>
	/// Rebuilt from the mouse position every frame, even while paused, and shared by both click
	/// raycasts in Update.
	/// </summary>
	private Ray ray;

	/// <summary>
	/// True while the item slot is occupied. It gates the G throw and makes every click pickup
	/// branch refuse a second item.
	/// </summary>
	public bool inHand;

	/// <summary>
	/// Parent for held objects. Every pose assigned below is a local position and rotation relative
	/// to this transform, so moving it moves all held items.
	/// </summary>
	public Transform itemHere;
	/// <summary>
	/// Its forward vector is the direction of every throw force.
	/// </summary>
	public Transform playerCam;
	
	/// <summary>
	/// Still points at the last thrown object after a throw, because throws clear inHand but never
	/// this field.
	/// </summary>
	public GameObject currentItem;
	/// <summary>
	/// Tracked apart from currentItem so the flashlight can be held together with one other item.
	/// </summary>
	public GameObject flashLightItem;

	/// <summary>
	/// Increases on a pickup only when the object's name is not "Item Picked"; nothing in this
	/// class renames objects.
	/// </summary>
	public int itemsPickCount;
	/// <summary>
	/// Every pickup sets this to 1 instead of adding to it, and every item throw subtracts 1. One
	/// pickup followed by one throw leaves 0. A flashlight throw does not change it.
	/// </summary>
	public int inHandCount;

	public CurrentItemType currentItemType;

	public AudioSource pickUpAS;
	public AudioClip pickupClip;

	/// <summary>
	/// Per-item flags that other scripts read. Each throw branch clears inHand and only the flags
	/// of its own type.
	/// </summary>
	public bool inHandFlashlight;
	public bool inHandBag;
	public bool inHandBinoculars;
	public bool inHandMatchbox;
	public bool inHandGas;
	public bool inHandWood;
	public bool inHandAnemometer;
	public bool inHandCompass;
	public bool inHandMug;
	public bool inHandSpray;
	public bool inHandBucket;
	public bool inHandFridgeFood;
	/// <summary>
	/// Set only for fridge objects with matching names, always together with inHandFridgeFood. The
	/// FridgeFood throw branch clears all seven at once.
	/// </summary>
	public bool inHandSauce;
	public bool inHandCheese;
	public bool inHandPasta;
	public bool inHandPepperoni;
	public bool inHandTomato;
	public bool inHandPea;
	public bool inHandCasserole;
	public bool inHandBox;

	/// <summary>
	/// Kept after a bag pickup so a later flashlight pickup can move the bag to a pose that leaves
	/// room for the flashlight.
	/// </summary>
	public GameObject bag;

	/// <summary>
	/// Replaced with the picked flashlight's component on each flashlight pickup. F toggles it and
	/// throws switch it off.
	/// </summary>
	public FlashLight flashLight;

	/// <summary>
	/// Reassigned from the thrown object in the Matchbox throw branches, so after a throw it names
	/// the box lying in the world.
	/// </summary>
	public Matchbox matchBox;
	
	/// <summary>
	/// Set on anemometer pickup and used on throw to stop its spin and turn its glow off at once.
	/// </summary>
	public Anemometer anemometer;
	
	public Compass compass;
	
	/// <summary>
	/// Assigned only by MugInHand, from the watch tower's mug.
	/// </summary>
	public GameObject mug;

	/// <summary>
	/// Its canThrow decides whether G may release the spray.
	/// </summary>
	public BearSpray spray;

	/// <summary>
	/// Its isfilled keeps a filled bucket in hand. G throws the bucket only while it is empty.
	/// </summary>
	public WaterPot bucket;

	/// <summary>
	/// Set on binocular pickup and by the two BinoInHand methods.
	/// </summary>
	[HideInInspector]
	public GameObject binocularsModel;

	/// <summary>
	/// The wood object most recently taken into hand or placed in the stove. Its AudioSource plays
	/// on each of those steps.
	/// </summary>
	[HideInInspector]
	public GameObject wood;
	/// <summary>
	/// The flashlight object that TakeFlashLight activates and puts in hand.
	/// </summary>
	[HideInInspector]
	public GameObject initialFlashLightInHand;
	/// <summary>
	/// Instantiated by WoodInHand for a held pile and by WoodToStove for the pile placed in the
	/// stove.
	/// </summary>
	public GameObject woodPilePrefab;

	public GameObject box;
	
	/// <summary>
	/// Runs the input steps in a fixed order. A successful G throw of an item returns before the
	/// click pickup and the flashlight throw. A "HandsFull" refusal also returns, which skips the
	/// flashlight throw if G is pressed in the same frame.
	/// </summary>
	void Update()
	{
		// Camera.main is looked up each frame, so the ray follows whichever camera is tagged main
		// at the time.
		ray = Camera.main.ScreenPointToRay(Input.mousePosition);

		// While paused, neither the F toggle nor the flashlight pickup runs. The ray above is
		// still rebuilt.
		if(!GameManager.instance.isPaused)
		{
			// F flips the light by reading isOn, and does so only while the flashlight is held.
			if(GameManager.instance.inputHandler.fDown && inHandFlashlight == true)
			{
				if(flashLight.isOn == true)
				{
					flashLight.TurnFlashlightOff();
				}
				else
				{
					flashLight.TurnFlashlightOn();
				}
			}
			
			// This click step picks up only the flashlight. Unlike the item pickup further down,
			// it is not blocked by isConversing.
			if(GameManager.instance.inputHandler.mouseLeftClickDown)
			{
				// With no distance or mask, Physics.Raycast checks against the default raycast
				// layers out to infinity. Reach is limited by the distance test that follows.
				if(Physics.Raycast(ray, out RaycastHit hit1))
				{
					// Measures from the player to the hit object's pivot, not to the hit point. An
					// object whose pivot is 1.5 units away passes; one at 2.0 fails even if its
					// collider reaches closer.
					if(Vector3.Distance(hit1.collider.gameObject.transform.position, transform.position) < 1.8f)
					{
						// A second flashlight cannot replace the held one, because
						// inHandFlashlight must be false.
						if(inHandFlashlight == false && hit1.collider.gameObject.tag == "Flashlight")
						{
							flashLightItem = hit1.collider.gameObject;
							
							flashLight = flashLightItem.GetComponent<FlashLight>();

							// Parenting to itemHere makes the flashlight follow the hold point. It
							// must happen before the local pose below is set.
							flashLightItem.transform.parent = itemHere;
							
							flashLightItem.transform.localPosition = new Vector3(-0.333f, 0.0803f, 0.0754f);

							// Quaternion.Euler accepts angles beyond 360 degrees, so 614.4 turns
							// the same as 254.4 and 458.748 the same as 98.748.
							flashLightItem.transform.localRotation = Quaternion.Euler(new Vector3(614.4f, 100.23f, 458.748f));

							// A kinematic body ignores gravity and collisions, so physics cannot
							// pull the held flashlight away from its parent.
							if(flashLightItem.GetComponent<Rigidbody>())
							{
								flashLightItem.GetComponent<Rigidbody>().isKinematic = true;
							}
							
							GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "FlashlightUse");
							
							// Every pickup in this class plays the same clip at one tenth of the
							// source volume.
							pickUpAS.PlayOneShot(pickupClip, 0.1f);
							
							inHandFlashlight = true;
							
							// Tells the FlashLight component it is held. Throws set this back to
							// false.
							flashLight.inHand = true;
							
							// A bag already in hand moves to this pose once the flashlight
							// occupies its place. Its rotation matches the bag's own
							// flashlight-in-hand pose.
							if(inHandBag)
							{
								bag.transform.localPosition = new Vector3(0.15f, 0f, 0.15f);
								bag.transform.localRotation = Quaternion.Euler(new Vector3(-90f, 25.3f, 0f));
							}
						}
					}
				}
			}
		}
		
		// Throws the item in hand. currentItemType picks exactly one branch, and most branches end
		// with return, so the flashlight throw later in Update waits for another G press.
		if(inHand && !GameManager.instance.isPaused && GameManager.instance.inputHandler.gDown)
		{
			// Every throw branch follows the same steps. It unparents the object, gives it a
			// dynamic Rigidbody, clears the controls hint, pushes it forward, plays its sound
			// after a delay and clears the flags. Some branches add type-specific steps.
			if(currentItemType == CurrentItemType.Bag)
			{
				// The object must leave itemHere before physics runs on it. Otherwise it would
				// keep following the hand.
				currentItem.transform.parent = null;

				// AddComponent gives a dynamic body with gravity. An existing body only needs
				// isKinematic turned off, since pickup turned it on.
				if(currentItem.GetComponent<Rigidbody>() == null)
				{
					currentItem.AddComponent<Rigidbody>();
				}
				else
				{
					currentItem.GetComponent<Rigidbody>().isKinematic = false;
				}

				GameManager.instance.uIManager.controlsText.text = "";
				
				// The default ForceMode.Force acts for one physics step. With the default fixed
				// step of 0.02 s, 200 units of force give an impulse of 4, so a body of the
				// default mass 1 leaves at 4 m/s along the camera's forward.
				currentItem.GetComponent<Rigidbody>().AddForce(playerCam.forward * 200f);
				
				// The sound starts 0.2 s after the throw through PlayAudioOnThrow, and only if the
				// object has its own AudioSource.
				if(currentItem.GetComponent<AudioSource>())
				{
					StartCoroutine(PlayAudioOnThrow(currentItem.GetComponent<AudioSource>()));
				}

				inHand = false;

				inHandBag = false;

				inHandCount--;

				// When an RV controller exists and the bag is not marked as outside the RV, the
				// thrown bag is parented to the RV. Its transform then follows the RV's transform.
				if(GameManager.instance.rVController != null)
				{
					if(GameManager.instance.rVController.bagOutsideRV == false)
					{
						currentItem.transform.parent = GameManager.instance.rVController.transform;
					}
				}

				// Ending Update here also skips the click pickup and the flashlight throw for this
				// frame.
				return;
			}
			else if(currentItemType == CurrentItemType.Binoculars)
			{
				// While the binocular view is active, G leaves the binoculars in hand. The return
				// also skips the rest of Update for this frame.
				if(GameManager.instance.fpCamera.GetComponent<Binoculars>().binocularsActive)
				return;

				currentItem.transform.parent = null;

				if(currentItem.GetComponent<Rigidbody>() == null)
				{
					currentItem.AddComponent<Rigidbody>();
				}
				else
				{
					currentItem.GetComponent<Rigidbody>().isKinematic = false;
				}

				GameManager.instance.uIManager.controlsText.text = "";

				currentItem.GetComponent<Rigidbody>().AddForce(playerCam.forward * 200f);

				if(currentItem.GetComponent<AudioSource>())
				{
					StartCoroutine(PlayAudioOnThrow(currentItem.GetComponent<AudioSource>()));
				}

				inHand = false;

				inHandBinoculars = false;

				inHandCount--;
				
				// Zoom is turned back on after binoculars, matchbox, gas, anemometer and compass
				// throws. Pickups turn it off only for the matchbox, anemometer and compass.
				GameManager.instance.firstPersonController.canZoomIn = true;

				return;
			}
			else if(currentItemType == CurrentItemType.Matchbox)
			{
				currentItem.transform.parent = null;

				if(currentItem.GetComponent<Rigidbody>() == null)
				{
					currentItem.AddComponent<Rigidbody>();
				}
				else
				{
					currentItem.GetComponent<Rigidbody>().isKinematic = false;
				}

				GameManager.instance.uIManager.controlsText.text = "";

				currentItem.GetComponent<Rigidbody>().AddForce(playerCam.forward * 200f);

				if(currentItem.GetComponent<AudioSource>())
				{
					StartCoroutine(PlayAudioOnThrow(currentItem.GetComponent<AudioSource>()));
				}

				inHand = false;
				
				inHandMatchbox = false;

				inHandCount--;
				
				GameManager.instance.firstPersonController.canZoomIn = true;

				// Stores the thrown matchbox's component, so the field refers to the box now lying
				// in the world.
				matchBox = currentItem.GetComponent<Matchbox>();

				return;
			}
			else if(currentItemType == CurrentItemType.Gas)
			{
				currentItem.transform.parent = null;

				if(currentItem.GetComponent<Rigidbody>() == null)
				{
					currentItem.AddComponent<Rigidbody>();
				}
				else
				{
					currentItem.GetComponent<Rigidbody>().isKinematic = false;
				}

				GameManager.instance.uIManager.controlsText.text = "";

				currentItem.GetComponent<Rigidbody>().AddForce(playerCam.forward * 200f);

				if(currentItem.GetComponent<AudioSource>())
				{
					StartCoroutine(PlayAudioOnThrow(currentItem.GetComponent<AudioSource>()));
				}

				inHand = false;
				
				inHandGas = false;

				inHandCount--;
				
				GameManager.instance.firstPersonController.canZoomIn = true;

				return;
			}
			else if(currentItemType == CurrentItemType.Anemometer)
			{
				currentItem.transform.parent = null;

				if(currentItem.GetComponent<Rigidbody>() == null)
				{
					currentItem.AddComponent<Rigidbody>();
				}
				else
				{
					currentItem.GetComponent<Rigidbody>().isKinematic = false;
				}

				GameManager.instance.uIManager.controlsText.text = "";

				currentItem.GetComponent<Rigidbody>().AddForce(playerCam.forward * 200f);

				if(currentItem.GetComponent<AudioSource>())
				{
					StartCoroutine(PlayAudioOnThrow(currentItem.GetComponent<AudioSource>()));
				}

				inHand = false;

				inHandAnemometer = false;

				inHandCount--;
				
				// Stops the held-only spin and glow, which pickup starts only when the watch tower
				// is not in the Inside state.
				anemometer.isRotating = false;
				
				anemometer.GlowOffInstant();

				GameManager.instance.firstPersonController.canZoomIn = true;

				return;
			}
			else if(currentItemType == CurrentItemType.Compass)
			{
				currentItem.transform.parent = null;

				if(currentItem.GetComponent<Rigidbody>() == null)
				{
					currentItem.AddComponent<Rigidbody>();
				}
				else
				{
					currentItem.GetComponent<Rigidbody>().isKinematic = false;
				}

				GameManager.instance.uIManager.controlsText.text = "";

				currentItem.GetComponent<Rigidbody>().AddForce(playerCam.forward * 200f);

				if(currentItem.GetComponent<AudioSource>())
				{
					StartCoroutine(PlayAudioOnThrow(currentItem.GetComponent<AudioSource>()));
				}

				inHand = false;

				inHandCompass = false;

				inHandCount--;

				GameManager.instance.firstPersonController.canZoomIn = true;

				return;
			}
			else if(currentItemType == CurrentItemType.Wood)
			{
				currentItem.transform.parent = null;

				if(currentItem.GetComponent<Rigidbody>() == null)
				{
					currentItem.AddComponent<Rigidbody>();
				}
				else
				{
					currentItem.GetComponent<Rigidbody>().isKinematic = false;
				}

				GameManager.instance.uIManager.controlsText.text = "";

				currentItem.GetComponent<Rigidbody>().AddForce(playerCam.forward * 200f);

				if(currentItem.GetComponent<AudioSource>())
				{
					StartCoroutine(PlayAudioOnThrow(currentItem.GetComponent<AudioSource>()));
				}

				inHand = false;

				// Wood, mug, box, casserole and fridge food throws do not change canZoomIn.
				inHandWood = false;

				inHandCount--;

				return;
			}
			else if(currentItemType == CurrentItemType.Mug)
			{
				currentItem.transform.parent = null;

				if(currentItem.GetComponent<Rigidbody>() == null)
				{
					currentItem.AddComponent<Rigidbody>();
				}
				else
				{
					currentItem.GetComponent<Rigidbody>().isKinematic = false;
				}

				GameManager.instance.uIManager.controlsText.text = "";

				currentItem.GetComponent<Rigidbody>().AddForce(playerCam.forward * 200f);

				if(currentItem.GetComponent<AudioSource>())
				{
					StartCoroutine(PlayAudioOnThrow(currentItem.GetComponent<AudioSource>()));
				}

				inHand = false;

				inHandMug = false;

				inHandCount--;

				return;
			}
			else if(currentItemType == CurrentItemType.Spray)
			{
				// When canThrow is false, nothing happens and there is no return. Update goes on,
				// so a held flashlight can still be thrown by the same G press.
				if(spray.canThrow)
				{
					// Kills the spray's DOTween sequence before the spray is detached, so the
					// sequence no longer drives it once physics takes over.
					spray.mySequence.Kill();
					
					currentItem.transform.parent = null;

					if(currentItem.GetComponent<Rigidbody>() == null)
					{
						currentItem.AddComponent<Rigidbody>();
					}
					else
					{
						currentItem.GetComponent<Rigidbody>().isKinematic = false;
					}

					GameManager.instance.uIManager.controlsText.text = "";

					currentItem.GetComponent<Rigidbody>().AddForce(playerCam.forward * 200f);

					if(currentItem.GetComponent<AudioSource>())
					{
						StartCoroutine(PlayAudioOnThrow(currentItem.GetComponent<AudioSource>()));
					}

					inHand = false;

					inHandSpray = false;

					inHandCount--;

					return;
				}
			}
			else if(currentItemType == CurrentItemType.Bucket)
			{
				// A filled bucket stays in hand. As with the spray, this path does not return, so
				// the flashlight throw later in Update can still run.
				if(!bucket.isfilled)
				{
					currentItem.transform.parent = null;

					if(currentItem.GetComponent<Rigidbody>() == null)
					{
						currentItem.AddComponent<Rigidbody>();
					}
					else
					{
						currentItem.GetComponent<Rigidbody>().isKinematic = false;
					}

					GameManager.instance.uIManager.controlsText.text = "";

					currentItem.GetComponent<Rigidbody>().AddForce(playerCam.forward * 200f);

					if(currentItem.GetComponent<AudioSource>())
					{
						StartCoroutine(PlayAudioOnThrow(currentItem.GetComponent<AudioSource>()));
					}

					inHand = false;

					inHandBucket = false;

					inHandCount--;
					
					// The water colliders that pickup switched on while the campfire burned are
					// switched off once the bucket leaves the hand.
					GameManager.instance.campfireManager.waterColliderParent.SetActive(false);

					return;
				}
			}
			else if(currentItemType == CurrentItemType.Casserole)
			{
				currentItem.transform.parent = null;

				if(currentItem.GetComponent<Rigidbody>() == null)
				{
					currentItem.AddComponent<Rigidbody>();
				}
				else
				{
					currentItem.GetComponent<Rigidbody>().isKinematic = false;
				}

				GameManager.instance.uIManager.controlsText.text = "";

				currentItem.GetComponent<Rigidbody>().AddForce(playerCam.forward * 200f);

				if(currentItem.GetComponent<AudioSource>())
				{
					StartCoroutine(PlayAudioOnThrow(currentItem.GetComponent<AudioSource>()));
				}

				inHand = false;

				inHandCasserole = false;

				inHandCount--;
				// The collider inside the fridge is enabled only while the casserole is held. Both
				// the G throw and DropAllItems disable it.
				GameManager.instance.watchTowerManager.casseroleColliderInsideFridge.enabled = false;
				
				// In Seq4, once the food has been eaten, dropping the casserole shows the
				// "FoodInFridge" subtitle for 5 seconds.
				if(GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq4 && GameManager.instance.watchTowerManager.seq4FoodEaten)
				{
					GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "FoodInFridge"), 5);
				}

				return;
			}
			else if(currentItemType == CurrentItemType.FridgeFood)
			{
				currentItem.transform.parent = null;

				if(currentItem.GetComponent<Rigidbody>() == null)
				{
					currentItem.AddComponent<Rigidbody>();
				}
				else
				{
					currentItem.GetComponent<Rigidbody>().isKinematic = false;
				}

				GameManager.instance.uIManager.controlsText.text = "";

				currentItem.GetComponent<Rigidbody>().AddForce(playerCam.forward * 200f);

				if(currentItem.GetComponent<AudioSource>())
				{
					StartCoroutine(PlayAudioOnThrow(currentItem.GetComponent<AudioSource>()));
				}

				inHand = false;

				// Clears the general fridge flag and every named food flag, whichever of them
				// pickup set.
				inHandFridgeFood = false;

				inHandSauce = false;

				inHandCheese = false;
				
				inHandPepperoni = false;
				
				inHandPasta = false;
				
				inHandTomato = false;
				
				inHandPea = false;

				inHandCount--;

				GameManager.instance.uIManager.controlsText.text = "";

				return;
			}
			else if(currentItemType == CurrentItemType.Box)
			{
				currentItem.transform.parent = null;

				if(currentItem.GetComponent<Rigidbody>() == null)
				{
					currentItem.AddComponent<Rigidbody>();
				}
				else
				{
					currentItem.GetComponent<Rigidbody>().isKinematic = false;
				}

				GameManager.instance.uIManager.controlsText.text = "";

				currentItem.GetComponent<Rigidbody>().AddForce(playerCam.forward * 200f);

				if(currentItem.GetComponent<AudioSource>())
				{
					StartCoroutine(PlayAudioOnThrow(currentItem.GetComponent<AudioSource>()));
				}

				inHand = false;

				inHandBox = false;

				inHandCount--;

				return;
			}
		}
		
		// Item pickup, blocked while paused or in conversation. Each tag branch first checks
		// whether the hand is full, then reparents and poses the object and sets its type and
		// flags.
		if(!GameManager.instance.isPaused && !GameManager.instance.isConversing && GameManager.instance.inputHandler.mouseLeftClickDown)
		{
			if(Physics.Raycast(ray, out RaycastHit hit1))
			{
				// The same 1.8-unit pivot distance test as the flashlight pickup.
				if(Vector3.Distance(hit1.collider.gameObject.transform.position, transform.position) < 1.8f)
				{
					if(hit1.collider.gameObject.tag == "Bag")
					{
						// A full hand shows the "HandsFull" subtitle for 2 seconds and leaves the
						// held item unchanged. The return ends Update for this frame.
						if(inHand)
						{
							GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "HandsFull"), 2f);
							
							return;
						}
						
						currentItem = hit1.collider.gameObject;
						
						// GetItemInHand parents the object to itemHere at a zero pose. The lines
						// after it replace that pose with the pose for the item's type.
						GetItemInHand(currentItem);

						// As with the flashlight, a kinematic body keeps physics from moving the
						// held item.
						if(currentItem.GetComponent<Rigidbody>())
						{
							currentItem.GetComponent<Rigidbody>().isKinematic = true;
						}
						
						GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "GtoThrow");
						
						// Every pickup branch makes this same check before counting the pickup.
						if(currentItem.transform.name != "Item Picked")
						{
							itemsPickCount++;
						}
						
						// The bag's pose depends on whether the flashlight is already held. This
						// is the second of the two bag poses; the flashlight pickup sets the other
						// one.
						if(inHandFlashlight == false)
						{
							currentItem.transform.localPosition = new Vector3(-0.11f, -0.067f, 0.15f);
							
							currentItem.transform.localRotation = Quaternion.Euler(new Vector3(-90f, 13.33f, 0f));
						}
						else
						{
							currentItem.transform.localPosition = new Vector3(0.1452f, -0.1233f, 0.1458f);

							currentItem.transform.localRotation = Quaternion.Euler(new Vector3(-103.325f, 48.918f, -23.049f));
						}

						currentItemType = CurrentItemType.Bag;

						inHand = true;

						inHandBag = true;
						
						pickUpAS.PlayOneShot(pickupClip, 0.1f);

						// Set to 1, not increased, so repeated pickups never raise it above 1.
						inHandCount = 1;

						// Remembered so a later flashlight pickup can move it.
						bag = currentItem;
					}
					else if(hit1.collider.gameObject.tag == "Binoculars")
					{
						if(inHand)
						{
							GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "HandsFull"), 2f);
							
							return;
						}
						
						currentItem = hit1.collider.gameObject;
						
						GetItemInHand(currentItem);
						
						if(currentItem.GetComponent<Rigidbody>())
						{
							currentItem.GetComponent<Rigidbody>().isKinematic = true;
						}
						
						// Shows the binocular controls hint instead of the plain "GtoThrow" hint.
						GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "BinocularsUse");
						
						if(currentItem.transform.name != "Item Picked")
						{
							itemsPickCount++;
						}
						
						currentItem.transform.localPosition = new Vector3(0.15f, 0f, 0.15f);

						currentItem.transform.localRotation = Quaternion.Euler(new Vector3(-90f, 0f, 190.3f));

						currentItemType = CurrentItemType.Binoculars;

						inHand = true;

						inHandBinoculars = true;
						
						// Records the picked binoculars. BinoInHand and BinoInHandFps later
						// overwrite this field with watch tower objects.
						binocularsModel = currentItem;
						
						pickUpAS.PlayOneShot(pickupClip, 0.1f);

						inHandCount = 1;
					}
					else if(hit1.collider.gameObject.tag == "Matchbox")
					{
						if(inHand)
						{
							GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "HandsFull"), 2f);

							return;
						}
						
						currentItem = hit1.collider.gameObject;
						
						GetItemInHand(currentItem);
						
						if(currentItem.GetComponent<Rigidbody>())
						{
							currentItem.GetComponent<Rigidbody>().isKinematic = true;
						}
						
						GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "Match");
						
						if(currentItem.transform.name != "Item Picked")
						{
							itemsPickCount++;
						}
						
						currentItem.transform.localPosition = new Vector3(0.2659f, -0.0014f, 0.1379f);
						
						currentItem.transform.localRotation = Quaternion.Euler(new Vector3(-262.087f, 17.474f, -199.076f));

						currentItemType = CurrentItemType.Matchbox;

						inHand = true;

						inHandMatchbox = true;
						
						pickUpAS.PlayOneShot(pickupClip, 0.1f);
						
						inHandCount = 1;
						
						// Zoom is turned off while the matchbox is held. Its throw turns it back
						// on.
						GameManager.instance.firstPersonController.canZoomIn = false;
					}
					else if(hit1.collider.gameObject.tag == "Gas")
					{
						if(inHand)
						{
							GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "HandsFull"), 2f);
							
							return;
						}
						
						currentItem = hit1.collider.gameObject;
						
						GetItemInHand(currentItem);
						
						if(currentItem.GetComponent<Rigidbody>())
						{
							currentItem.GetComponent<Rigidbody>().isKinematic = true;
						}
						
						GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "Gas");
						
						if(currentItem.transform.name != "Item Picked")
						{
							itemsPickCount++;
						}
						
						// Gas cans and wood use the same hand pose.
						currentItem.transform.localPosition = new Vector3(0.118f, -0.038f, 0.08f);

						currentItem.transform.localRotation = Quaternion.Euler(new Vector3(0f, -79.63f, 0f));

						currentItemType = CurrentItemType.Gas;

						inHand = true;

						inHandGas = true;
						
						pickUpAS.PlayOneShot(pickupClip, 0.1f);

						inHandCount = 1;
					}
					else if(hit1.collider.gameObject.tag == "Wood")
					{
						if(inHand)
						{
							GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "HandsFull"), 2f);
							
							return;
						}
					
						currentItem = hit1.collider.gameObject;
						
						GetItemInHand(currentItem);
						
						if(currentItem.GetComponent<Rigidbody>())
						{
							currentItem.GetComponent<Rigidbody>().isKinematic = true;
						}
						
						GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "Wood");
						
						if(currentItem.transform.name != "Item Picked")
						{
							itemsPickCount++;
						}
						
						currentItem.transform.localPosition = new Vector3(0.118f, -0.038f, 0.08f);

						currentItem.transform.localRotation = Quaternion.Euler(new Vector3(0f, -79.63f, 0f));

						currentItemType = CurrentItemType.Wood;

						inHand = true;

						inHandWood = true;
						
						pickUpAS.PlayOneShot(pickupClip, 0.1f);

						inHandCount = 1;

						// When the stove is open, picking up wood enables the watch tower's
						// woodCheck. WoodToStove disables it again.
						if(GameManager.instance.watchTowerManager != null && GameManager.instance.watchTowerManager.isStoveOpen)
						{
							GameManager.instance.watchTowerManager.woodCheck.enabled = true;
						}

						wood = currentItem;
						
						// Assumes the wood object has an AudioSource, since GetComponent is used
						// without a check.
						wood.GetComponent<AudioSource>().Play();
					}
					else if(hit1.collider.gameObject.tag == "Anemometer")
					{
						if(inHand)
						{
							GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "HandsFull"), 2f);

							return;
						}
						
						currentItem = hit1.collider.gameObject;
						
						GetItemInHand(currentItem);
						
						if(currentItem.GetComponent<Rigidbody>())
						{
							currentItem.GetComponent<Rigidbody>().isKinematic = true;
						}
						
						GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "ThrowAndUse");
						
						if(currentItem.transform.name != "Item Picked")
						{
							itemsPickCount++;
						}
						
						currentItem.transform.localPosition = new Vector3(0.0527f, 0.04f, 0.0648f);
						
						currentItem.transform.localRotation = Quaternion.Euler(new Vector3(0.131f, 19.915f, 2.331f));

						// Cached so the throw branch can stop this anemometer's spin and glow.
						anemometer = currentItem.GetComponent<Anemometer>();

						// Indoors the anemometer is held without spinning. Elsewhere it spins and
						// its StartMoving coroutine runs on this component.
						if(GameManager.instance.watchTowerManager.state == WatchTowerManager.State.Inside)
						{
							Debug.Log("NOmometr");
							
							anemometer.isRotating = false;
						}
						else
						{
							Debug.Log("Anemometer");
							
							anemometer.isRotating = true;
						
							// Because StartCoroutine is called on this component, the coroutine
							// stops if this component's GameObject is destroyed or deactivated.
							StartCoroutine(anemometer.StartMoving());
						}

						currentItemType = CurrentItemType.Anemometer;

						inHand = true;

						inHandAnemometer = true;
						
						pickUpAS.PlayOneShot(pickupClip, 0.1f);

						inHandCount = 1;
						
						GameManager.instance.firstPersonController.canZoomIn = false;
					}
					else if(hit1.collider.gameObject.tag == "Compass")
					{
						if(inHand)
						{
							GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "HandsFull"), 2f);
							
							return;
						}
						
						currentItem = hit1.collider.gameObject;
						
						GetItemInHand(currentItem);
						
						if(currentItem.GetComponent<Rigidbody>())
						{
							currentItem.GetComponent<Rigidbody>().isKinematic = true;
						}
						
						GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "ThrowAndUse");
						
						if(currentItem.transform.name != "Item Picked")
						{
							itemsPickCount++;
						}
						
						currentItem.transform.localPosition = new Vector3(-0.06676f, 0.10009f, -0.09078f);
						
						currentItem.transform.localRotation = Quaternion.Euler(new Vector3(-18.7f, 34.027f, -0.014f));

						currentItemType = CurrentItemType.Compass;

						inHand = true;

						inHandCompass = true;
						
						pickUpAS.PlayOneShot(pickupClip, 0.1f);

						inHandCount = 1;

						// The compass component is cached at pickup. No throw branch reads it.
						compass = currentItem.GetComponent<Compass>();
						
						GameManager.instance.firstPersonController.canZoomIn = false;
					}
					else if(hit1.collider.gameObject.tag == "Spray")
					{
						if(inHand)
						{
							GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "HandsFull"), 2f);
							
							return;
						}
						
						currentItem = hit1.collider.gameObject;
						
						GetItemInHand(currentItem);
						
						if(currentItem.GetComponent<Rigidbody>())
						{
							currentItem.GetComponent<Rigidbody>().isKinematic = true;
						}

						if(currentItem.transform.name != "Item Picked")
						{
							itemsPickCount++;
						}

						currentItem.transform.localPosition = new Vector3(0.019f, -0.047f, -0.001f);

						currentItem.transform.localRotation = Quaternion.Euler(new Vector3(-7.815f, 100.061f, -16.339f));

						currentItemType = CurrentItemType.Spray;

						inHand = true;

						inHandSpray = true;
						
						pickUpAS.PlayOneShot(pickupClip, 0.1f);

						inHandCount = 1;
						
						// The spray uses the same controls text key as the gas can.
						GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "Gas");

						// Cached so the throw branches can read canThrow and kill mySequence.
						spray = currentItem.GetComponent<BearSpray>();
					}
					else if(hit1.collider.gameObject.tag == "Mug")
					{
						if(inHand)
						{
							GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "HandsFull"), 2f);

							return;
						}
						
						currentItem = hit1.collider.gameObject;
						
						GetItemInHand(currentItem);
						
						if(currentItem.GetComponent<Rigidbody>())
						{
							currentItem.GetComponent<Rigidbody>().isKinematic = true;
						}

						if(currentItem.transform.name != "Item Picked")
						{
							itemsPickCount++;
						}

						// Unlike the other branches, the mug pickup sets no controls hint.
						currentItem.transform.localPosition = new Vector3(0.002000548f, -0.004999101f, -0.02399222f);

						currentItem.transform.localRotation = Quaternion.Euler(new Vector3(-100.36f, 58.218f, -96.18799f));

						currentItemType = CurrentItemType.Mug;

						inHand = true;

						inHandMug = true;
						
						pickUpAS.PlayOneShot(pickupClip, 0.1f);

						inHandCount = 1;
					}
					else if(hit1.collider.gameObject.tag == "Bucket")
					{
						if(inHand)
						{
							GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "HandsFull"), 2f);

							return;
						}
						
						currentItem = hit1.collider.gameObject;
						
						GetItemInHand(currentItem);
						
						if(currentItem.GetComponent<Rigidbody>())
						{
							currentItem.GetComponent<Rigidbody>().isKinematic = true;
						}

						if(currentItem.transform.name != "Item Picked")
						{
							itemsPickCount++;
						}

						currentItem.transform.localPosition = new Vector3(-0.135f, -0.091f, 0.091f);

						currentItem.transform.localRotation = Quaternion.Euler(new Vector3(-82.82f, -161.242f, 172.618f));
						
						currentItemType = CurrentItemType.Bucket;

						inHand = true;

						inHandBucket = true;
						
						pickUpAS.PlayOneShot(pickupClip, 0.1f);

						inHandCount = 1;

						// Cached so the throw branches can read isfilled.
						bucket = currentItem.GetComponent<WaterPot>();
						
						// The campfire's water colliders are switched on only if the campfire is
						// burning when the bucket is picked up.
						if(GameManager.instance.campfireManager.campfireOn)
						{
							GameManager.instance.campfireManager.waterColliderParent.SetActive(true);
						}
					}
					else if(hit1.collider.gameObject.tag == "Casserole" && GameManager.instance.watchTowerManager.casserole.isPickable)
					{
						// This branch is reached only while the watch tower's casserole is marked
						// isPickable. Otherwise a click on it does nothing.
						if(inHand)
						{
							GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "HandsFull"), 2f);

							return;
						}
						
						currentItem = hit1.collider.gameObject;
						
						GetItemInHand(currentItem);
						
						if(currentItem.GetComponent<Rigidbody>())
						{
							currentItem.GetComponent<Rigidbody>().isKinematic = true;
						}

						if(currentItem.transform.name != "Item Picked")
						{
							itemsPickCount++;
						}

						currentItem.transform.localPosition = new Vector3(-0.144f, 0.025f, 0.059f);

						currentItem.transform.localRotation = Quaternion.Euler(new Vector3(-128.917f, 12.573f, -0.8220215f));
						
						currentItemType = CurrentItemType.Casserole;

						inHand = true;

						inHandCasserole = true;
						
						pickUpAS.PlayOneShot(pickupClip, 0.1f);

						inHandCount = 1;
						
						// The casserole's point light is turned off once it is in hand.
						GameManager.instance.watchTowerManager.casserole.pointLight.SetActive(false);
						GameManager.instance.watchTowerManager.casseroleColliderInsideFridge.enabled = true;

						// Shows the "EatingInBed" subtitle for 5 seconds when the cooked food is
						// still uneaten in Seq4, or when the casserole is still warm and uneaten
						// in Seq6.
						if(GameManager.instance.watchTowerManager.seq4FoodCooked && GameManager.instance.watchTowerManager.seq4FoodEaten == false && GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq4)
						{
							GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "EatingInBed"), 5);
						}
						else if(GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq6 && GameManager.instance.watchTowerManager.casserole.isCold == false && GameManager.instance.watchTowerManager.seq6FoodEaten == false)
						{
							GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "EatingInBed"), 5);
						}
					}
					else if(hit1.collider.gameObject.tag == "Box")
					{
						if(inHand)
						{
							GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "HandsFull"), 2f);

							return;
						}
						
						currentItem = hit1.collider.gameObject;
						
						GetItemInHand(currentItem);
						
						if(currentItem.GetComponent<Rigidbody>())
						{
							currentItem.GetComponent<Rigidbody>().isKinematic = true;
						}

						if(currentItem.transform.name != "Item Picked")
						{
							itemsPickCount++;
						}

						currentItem.transform.localPosition = new Vector3(-0.125f, -0.104f, 0.149f);

						currentItem.transform.localRotation = Quaternion.Euler(new Vector3(0f, -77.5f, 0f));
						
						currentItemType = CurrentItemType.Box;

						inHand = true;

						inHandBox = true;
						
						pickUpAS.PlayOneShot(pickupClip, 0.1f);

						inHandCount = 1;
					}
					else if(hit1.collider.gameObject.tag == "FridgeFood" && GameManager.instance.inputHandler.mouseInteraction)
					{
						// This branch is reached only while the input handler's mouseInteraction
						// flag is true, as well as the tag matching.
						if(inHand)
						{
							GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "HandsFull"), 2f);
							
							return;
						}
						
						// Clears the flag first, so the same interaction cannot take a second
						// fridge item until the input handler sets it again.
						GameManager.instance.inputHandler.mouseInteraction = false;
						
						var fridgeDoorOpen = GameManager.instance.watchTowerManager.fridgeDoorOpen;
						
						currentItem = hit1.collider.gameObject;
						
						GetItemInHand(currentItem);
						
						if(currentItem.GetComponent<Rigidbody>())
						{
							currentItem.GetComponent<Rigidbody>().isKinematic = true;
						}
						
						if(currentItem.transform.name != "Item Picked")
						{
							itemsPickCount++;
						}

						// The object's name picks the hand pose and the extra food flag. A name
						// that none of these checks match keeps the zero pose from GetItemInHand
						// and gets only the common flags set below.
						if(currentItem.name == "Sauce")
						{
							currentItem.transform.localPosition = new Vector3(-0.0692f, 0.075f, -0.1064f);
							
							currentItem.transform.localRotation = Quaternion.Euler(new Vector3(0.05f, -38.513f, 10.997f));

							inHandSauce = true;
						}
						else if(currentItem.name == "Tomatoes")
						{
							currentItem.transform.localPosition = new Vector3(-0.0798f, 0.085f, -0.1015f);
							
							currentItem.transform.localRotation = Quaternion.Euler(new Vector3(-4.815f, 116.057f, -9.899f));

							inHandTomato = true;
						}
						else if(currentItem.name == "Pea")
						{
							currentItem.transform.localPosition = new Vector3(-0.0798f, 0.085f, -0.1015f);
							
							currentItem.transform.localRotation = Quaternion.Euler(new Vector3(-4.815f, 116.057f, -9.899f));

							inHandPea = true;
						}
						else if(currentItem.name == "Milk")
						{
							currentItem.transform.localPosition = new Vector3(-0.08f, 0.058f, -0.084f);
							
							// 571.067 degrees turns the same as 211.067. In the same way, 294.074
							// in the Can branch equals -65.926.
							currentItem.transform.localRotation = Quaternion.Euler(new Vector3(0.731f, 571.067f, -0.39f));
							
							inHandFridgeFood = true;
						}
						else if(currentItem.name == "Can")
						{
							currentItem.transform.localPosition = new Vector3(-0.085f, 0.0762f, -0.1032f);
							
							currentItem.transform.localRotation = Quaternion.Euler(new Vector3(2.585f, 294.074f, 9.736f));
							
							inHandFridgeFood = true;
						}
						else if(currentItem.name == "Pepproni")
						{
							currentItem.transform.localPosition = new Vector3(-0.0724f, 0.1264f, -0.0831f);
							
							currentItem.transform.localRotation = Quaternion.Euler(new Vector3(88.771f, 50.644f, -152.525f));

							inHandPepperoni = true;
						}
						else if(currentItem.name == "Cheese")
						{
							currentItem.transform.localPosition = new Vector3(-0.016f, 0.122f, -0.018f);
							
							currentItem.transform.localRotation = Quaternion.Euler(new Vector3(82.853f, -154.424f, -7.534f));
							
							inHandCheese = true;
						}
						else if(currentItem.name == "CannedFood")
						{
							currentItem.transform.localPosition = new Vector3(-0.1017f, 0.0736f, -0.0674f);
							
							currentItem.transform.localRotation = Quaternion.Euler(new Vector3(-5.814f, 119.599f, 13.237f));
							
							inHandFridgeFood = true;
						}
						else if(currentItem.name == "CannedFish")
						{
							currentItem.transform.localPosition = new Vector3(-0.0949f, 0.0784f, -0.0731f);
							
							currentItem.transform.localRotation = Quaternion.Euler(new Vector3(2.251f, -63.594f, 59.46f));
							
							inHandFridgeFood = true;
						}
						else if(currentItem.name == "Eggs")
						{
							currentItem.transform.localPosition = new Vector3(-0.0621f, 0.081f, -0.0655f);
							
							currentItem.transform.localRotation = Quaternion.Euler(new Vector3(0.05f, -58.717f, 11.988f));
							
							inHandFridgeFood = true;
						}
						else if(currentItem.name == "MeatTray")
						{
							currentItem.transform.localPosition = new Vector3(-0.094f, 0.07f, -0.087f);
							
							currentItem.transform.localRotation = Quaternion.Euler(new Vector3(5.39f, -51.367f, 68.029f));
							
							inHandFridgeFood = true;
						}
						else if(currentItem.name == "Ham")
						{
							currentItem.transform.localPosition = new Vector3(-0.06f, 0.075f, -0.064f);
							
							currentItem.transform.localRotation = Quaternion.Euler(new Vector3(88.107f, 271.689f, 73.767f));
							
							inHandFridgeFood = true;
						}
						else if(currentItem.name == "FrozenPack")
						{
							currentItem.transform.localPosition = new Vector3(-0.033f, -0.041f, -0.029f);
							
							currentItem.transform.localRotation = Quaternion.Euler(new Vector3(-174.374f, 42.35201f, 178.14f));
							
							inHandFridgeFood = true;
						}
						else if(currentItem.name == "Pasta")
						{
							currentItem.transform.localPosition = new Vector3(-0.018f, 0.019f, -0.017f);
							
							currentItem.transform.localRotation = Quaternion.Euler(new Vector3(-3.895f, 208.891f, -0.606f));

							inHandPasta = true;
						}
						else if(hit1.collider.gameObject.tag == "Box")
						{
							currentItem = hit1.collider.gameObject;
						
							GetItemInHand(currentItem);
						
							if(currentItem.GetComponent<Rigidbody>())
							{
								currentItem.GetComponent<Rigidbody>().isKinematic = true;
							}

							if(currentItem.transform.name != "Item Picked")
							{
								itemsPickCount++;
							}

							currentItem.transform.localPosition = new Vector3(-0.186f, -0.008f, -0.029f);

							currentItem.transform.localRotation = Quaternion.Euler(new Vector3(0f, -77.5f, 0f));
						
							currentItemType = CurrentItemType.Mug;

							inHand = true;

							inHandMug = true;
						
							pickUpAS.PlayOneShot(pickupClip, 0.1f);

							inHandCount = 1;
						}
						
						// The fridge items share this finish, so inHandFridgeFood is set even for
						// Sauce, Tomatoes, Pea, Pepproni, Cheese and Pasta.
						currentItemType = CurrentItemType.FridgeFood;

						inHand = true;
						
						inHandFridgeFood = true;
						
						pickUpAS.PlayOneShot(pickupClip, 0.1f);

						inHandCount = 1;
						
						// Every fridge item shows the plain "GtoThrow" hint.
						GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "GtoThrow");
					}
				}
			}
		}

		// Throws the flashlight. An item throw that returned earlier in Update means this runs on
		// a later G press, after the item slot has been emptied.
		if(inHandFlashlight && !GameManager.instance.isPaused && GameManager.instance.inputHandler.gDown)
		{
			flashLightItem.transform.parent = null;
							
			if(flashLightItem.GetComponent<Rigidbody>() == null)
			{
				flashLightItem.AddComponent<Rigidbody>();
				
				// Continuous dynamic detection lowers the chance that a small, fast body passes
				// through thin colliders. It is set only when the body is created here.
				flashLightItem.GetComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
			}
			else
			{
				flashLightItem.GetComponent<Rigidbody>().isKinematic = false;
			}

			GameManager.instance.uIManager.controlsText.text = "";
							
			flashLightItem.GetComponent<Rigidbody>().AddForce(playerCam.forward * 200f);

			if(flashLightItem.GetComponent<AudioSource>())
			{
				StartCoroutine(PlayAudioOnThrow(flashLightItem.GetComponent<AudioSource>()));
			}

			// The light is switched off on throw, so a dropped flashlight lies dark.
			flashLight.TurnFlashlightOff();

			flashLight.inHand = false;

			inHandFlashlight = false;
		}
	}

	/// <summary>
	/// Waits 0.2 s before playing the thrown object's sound. The coroutine runs on this component,
	/// not on the thrown object.
	/// </summary>
	private IEnumerator PlayAudioOnThrow(AudioSource AS)
	{
		yield return new WaitForSeconds(0.2f);

		AS.Play();
	}
	
	/// <summary>
	/// Attaches an object to the hand at a zero local pose. Callers then set the pose for its type.
	/// </summary>
	private void GetItemInHand(GameObject item)
	{
		item.transform.parent = itemHere;
		item.transform.localPosition = Vector3.zero;
		item.transform.localRotation = Quaternion.Euler(Vector3.zero);
	}

	/// <summary>
	/// Puts the prepared flashlight object into hand without a click. It activates the object,
	/// poses it as the click pickup does, and calls AtStart on it.
	/// </summary>
	public void TakeFlashLight()
	{
		initialFlashLightInHand.SetActive(true);
		flashLightItem = initialFlashLightInHand.gameObject;
							
		flashLight = flashLightItem.GetComponent<FlashLight>();

		flashLightItem.transform.parent = itemHere;
							
		flashLightItem.transform.localPosition = new Vector3(-0.333f, 0.0803f, 0.0754f);

		flashLightItem.transform.localRotation = Quaternion.Euler(new Vector3(614.4f, 100.23f, 458.748f));

		if(flashLightItem.GetComponent<Rigidbody>())
		{
			flashLightItem.GetComponent<Rigidbody>().isKinematic = true;
		}

		inHandFlashlight = true;
							
		flashLight.inHand = true;
		
		// Called only by the two TakeFlashLight methods, not by the click pickup.
		flashLight.AtStart();

		pickUpAS.PlayOneShot(pickupClip, 0.1f);

		// Unlike the click flashlight pickup, which leaves this count alone, this sets it to 1.
		inHandCount = 1;
	}
	
	/// <summary>
	/// Same as TakeFlashLight, but uses the current flashLightItem, so that field must already
	/// point at a flashlight with a FlashLight component.
	/// </summary>
	public void TakeFlashLight2()
	{						
		flashLight = flashLightItem.GetComponent<FlashLight>();

		flashLightItem.transform.parent = itemHere;
							
		flashLightItem.transform.localPosition = new Vector3(-0.333f, 0.0803f, 0.0754f);

		flashLightItem.transform.localRotation = Quaternion.Euler(new Vector3(614.4f, 100.23f, 458.748f));

		if(flashLightItem.GetComponent<Rigidbody>())
		{
			flashLightItem.GetComponent<Rigidbody>().isKinematic = true;
		}

		inHandFlashlight = true;
							
		flashLight.inHand = true;
		
		flashLight.AtStart();

		pickUpAS.PlayOneShot(pickupClip, 0.1f);

		inHandCount = 1;
	}

	/// <summary>
	/// Gives the player a new wood pile from the prefab, set up exactly like a clicked wood pickup.
	/// </summary>
	public void WoodInHand()
    {
		currentItem = Instantiate(woodPilePrefab);
						
		GetItemInHand(currentItem);
						
		if(currentItem.GetComponent<Rigidbody>())
		{
			currentItem.GetComponent<Rigidbody>().isKinematic = true;
		}
						
		GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "Wood");
						
		// Unity names an instantiated copy after its prefab with "(Clone)" appended, and this
		// check compares against that name.
		if(currentItem.transform.name != "Item Picked")
		{
			itemsPickCount++;
		}
						
		currentItem.transform.localPosition = new Vector3(0.118f, -0.038f, 0.08f);

		currentItem.transform.localRotation = Quaternion.Euler(new Vector3(0f, -79.63f, 0f));

		currentItemType = CurrentItemType.Wood;

		inHand = true;

		inHandWood = true;
						
		pickUpAS.PlayOneShot(pickupClip, 0.1f);

		inHandCount = 1;

		if(GameManager.instance.watchTowerManager != null && GameManager.instance.watchTowerManager.isStoveOpen)
		{
			GameManager.instance.watchTowerManager.woodCheck.enabled = true;
		}

		wood = currentItem;
						
		wood.GetComponent<AudioSource>().Play();
	}

	/// <summary>
	/// Moves the held wood into the stove. The held object is hidden, and a new untagged pile
	/// appears under woodStovePosition.
	/// </summary>
	public void WoodToStove()
	{
		currentItem.transform.parent = null;

		GameManager.instance.uIManager.controlsText.text = "";

		inHand = false;

		inHandWood = false;

		// The Rigidbody is left kinematic, because the held wood is deactivated rather than
		// thrown.
		inHandCount--;

		if(GameManager.instance.watchTowerManager != null)
		{
			GameManager.instance.watchTowerManager.woodCheck.enabled = false;
		}
		wood.transform.parent = null;
		// The held wood is only deactivated, not destroyed. The wood field then moves to the new
		// pile.
		wood.SetActive(false);
		wood = Instantiate(woodPilePrefab);
		wood.transform.parent = GameManager.instance.watchTowerManager.woodStovePosition;
		wood.transform.localPosition = Vector3.zero;
		wood.transform.localEulerAngles = Vector3.zero;
		// Without a tag, the click pickup branches no longer match the pile in the stove.
		wood.gameObject.tag = "Untagged";
		// Both watch tower fields point at the same new pile.
		GameManager.instance.watchTowerManager.wood = wood;
		GameManager.instance.watchTowerManager.woodPrevSeq = wood;								
		wood.GetComponent<AudioSource>().Play();
		
		GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "NeedToLight"));
	}

	/// <summary>
	/// Marks the watch tower's mug as held for a scripted scene. It is not reparented or posed
	/// here, and inHandCount is unchanged.
	/// </summary>
	public void MugInHand()
    {
		mug = GameManager.instance.watchTowerManager.mugInHand.gameObject;
		
		inHand = true;

		inHandMug = true;
		
		currentItem = mug;

		currentItemType = CurrentItemType.Mug;
	}

	/// <summary>
	/// Marks the campfire scene's bear spray as held, so G and DropAllItems treat it like a clicked
	/// spray, including the canThrow check.
	/// </summary>
	public void SprayInHand()
	{
		currentItemType = CurrentItemType.Spray;

		inHand = true;

		inHandSpray = true;
		
		currentItem = GameManager.instance.campfireManager.bearSpray.gameObject;
		
		spray = currentItem.GetComponent<BearSpray>();
	}
	
	/// <summary>
	/// Activates the watch tower's in-hand spray and marks it as held. Like SprayInHand, it does
	/// not reparent the object or change inHandCount.
	/// </summary>
	public void SprayInHandWatchTower()
	{
		GameManager.instance.watchTowerManager.bearSprayinHand.gameObject.SetActive(true);
		
		currentItemType = CurrentItemType.Spray;

		inHand = true;

		inHandSpray = true;
		
		currentItem = GameManager.instance.watchTowerManager.bearSprayinHand.gameObject;
		
		spray = currentItem.GetComponent<BearSpray>();
	}

	/// <summary>
	/// Returns the watch tower casserole to itemHere with the same pose the click pickup uses. The
	/// pose is written to currentItem, so currentItem must be that casserole.
	/// </summary>
	public void CasseroleBackInHand()
	{
		GameManager.instance.watchTowerManager.casserole.transform.parent = itemHere;
		currentItem.transform.localPosition = new Vector3(-0.144f, 0.025f, 0.059f);
		currentItem.transform.localRotation = Quaternion.Euler(new Vector3(-128.917f, 12.573f, -0.8220215f));
	}

	/// <summary>
	/// Marks the binoculars as held for a scripted scene: they become the current item, so a throw
	/// or a drop acts on them.
	/// </summary>
	public void BinoInHand()
	{
		currentItemType = CurrentItemType.Binoculars;

		inHand = true;

		inHandBinoculars = true;
		
		// The Seq6 binoculars object is used as it is, without being reparented or posed.
		binocularsModel = GameManager.instance.watchTowerManager.seq6Binoculars;

		currentItem = binocularsModel;
	}
	
	/// <summary>
	/// Makes the watch tower's binoculars the held item and attaches them at the same pose the
	/// click pickup uses.
	/// </summary>
	public void BinoInHandFps()
	{
		currentItemType = CurrentItemType.Binoculars;

		inHand = true;

		inHandBinoculars = true;
		
		binocularsModel = GameManager.instance.watchTowerManager.binoculars;
		
		currentItem = GameManager.instance.watchTowerManager.binoculars;
		
		GetItemInHand(currentItem);
						
		currentItem.transform.localPosition = new Vector3(0.15f, 0f, 0.15f);

		currentItem.transform.localRotation = Quaternion.Euler(new Vector3(-90f, 0f, 190.3f));
	}

	/// <summary>
	/// Activates the watch tower's supplies box and marks it as held, without reparenting or posing
	/// it.
	/// </summary>
	public void BoxHand()
	{
		currentItemType = CurrentItemType.Box;

		inHand = true;

		inHandBox = true;
		
		currentItem = GameManager.instance.watchTowerManager.suppliesBox;
		
		GameManager.instance.watchTowerManager.suppliesBox.SetActive(true);
	}

	/// <summary>
	/// Drops everything: the flashlight first, then the one item chosen by currentItemType. The
	/// same conditions apply as for G: a spray that cannot be thrown and a filled bucket stay in
	/// hand. The item branch runs only while an item is in hand.
	/// </summary>
	public void DropAllItems()
	{
		// The flashlight is dropped first, so it still falls when the item branch below returns
		// early or throws nothing.
		if(inHandFlashlight)
		{
			flashLightItem.transform.parent = null;
							
			if(flashLightItem.GetComponent<Rigidbody>() == null)
			{
				flashLightItem.AddComponent<Rigidbody>();
				
				flashLightItem.GetComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
			}
			else
			{
				flashLightItem.GetComponent<Rigidbody>().isKinematic = false;
			}

			GameManager.instance.uIManager.controlsText.text = "";
							
			flashLightItem.GetComponent<Rigidbody>().AddForce(playerCam.forward * 200f);

			if(flashLightItem.GetComponent<AudioSource>())
			{
				StartCoroutine(PlayAudioOnThrow(flashLightItem.GetComponent<AudioSource>()));
			}

			flashLight.TurnFlashlightOff();

			flashLight.inHand = false;

			inHandFlashlight = false;
		}
		
		// An item already thrown is not thrown again.
		if(!inHand)
		{
			return;
		}

		// These branches repeat the G throw branches. They omit the returns because nothing else
		// in this method runs after them.
		if(currentItemType == CurrentItemType.Bag)
		{
			currentItem.transform.parent = null;

			if(currentItem.GetComponent<Rigidbody>() == null)
			{
				currentItem.AddComponent<Rigidbody>();
			}
			else
			{
				currentItem.GetComponent<Rigidbody>().isKinematic = false;
			}

			GameManager.instance.uIManager.controlsText.text = "";
				
			currentItem.GetComponent<Rigidbody>().AddForce(playerCam.forward * 200f);
				
			if(currentItem.GetComponent<AudioSource>())
			{
				StartCoroutine(PlayAudioOnThrow(currentItem.GetComponent<AudioSource>()));
			}

			inHand = false;

			inHandBag = false;

			inHandCount--;

			if(GameManager.instance.rVController != null)
			{
				if(GameManager.instance.rVController.bagOutsideRV == false)
				{
					currentItem.transform.parent = GameManager.instance.rVController.transform;
				}
			}
		}
		else if(currentItemType == CurrentItemType.Binoculars)
		{
			// While the binocular view is active, the method ends here. The flashlight has already
			// been dropped and the binoculars stay in hand.
			if(GameManager.instance.fpCamera.GetComponent<Binoculars>().binocularsActive)
			return;

			currentItem.transform.parent = null;

			if(currentItem.GetComponent<Rigidbody>() == null)
			{
				currentItem.AddComponent<Rigidbody>();
			}
			else
			{
				currentItem.GetComponent<Rigidbody>().isKinematic = false;
			}

			GameManager.instance.uIManager.controlsText.text = "";

			currentItem.GetComponent<Rigidbody>().AddForce(playerCam.forward * 200f);

			if(currentItem.GetComponent<AudioSource>())
			{
				StartCoroutine(PlayAudioOnThrow(currentItem.GetComponent<AudioSource>()));
			}

			inHand = false;

			inHandBinoculars = false;

			inHandCount--;
				
			GameManager.instance.firstPersonController.canZoomIn = true;
		}
		else if(currentItemType == CurrentItemType.Matchbox)
		{
			currentItem.transform.parent = null;

			if(currentItem.GetComponent<Rigidbody>() == null)
			{
				currentItem.AddComponent<Rigidbody>();
			}
			else
			{
				currentItem.GetComponent<Rigidbody>().isKinematic = false;
			}

			GameManager.instance.uIManager.controlsText.text = "";

			currentItem.GetComponent<Rigidbody>().AddForce(playerCam.forward * 200f);

			if(currentItem.GetComponent<AudioSource>())
			{
				StartCoroutine(PlayAudioOnThrow(currentItem.GetComponent<AudioSource>()));
			}

			inHand = false;
				
			inHandMatchbox = false;

			inHandCount--;
				
			GameManager.instance.firstPersonController.canZoomIn = true;

			matchBox = currentItem.GetComponent<Matchbox>();
		}
		else if(currentItemType == CurrentItemType.Gas)
		{
			currentItem.transform.parent = null;

			if(currentItem.GetComponent<Rigidbody>() == null)
			{
				currentItem.AddComponent<Rigidbody>();
			}
			else
			{
				currentItem.GetComponent<Rigidbody>().isKinematic = false;
			}

			GameManager.instance.uIManager.controlsText.text = "";

			currentItem.GetComponent<Rigidbody>().AddForce(playerCam.forward * 200f);

			if(currentItem.GetComponent<AudioSource>())
			{
				StartCoroutine(PlayAudioOnThrow(currentItem.GetComponent<AudioSource>()));
			}

			inHand = false;
				
			inHandGas = false;

			inHandCount--;
				
			GameManager.instance.firstPersonController.canZoomIn = true;
		}
		else if(currentItemType == CurrentItemType.Anemometer)
		{
			currentItem.transform.parent = null;

			if(currentItem.GetComponent<Rigidbody>() == null)
			{
				currentItem.AddComponent<Rigidbody>();
			}
			else
			{
				currentItem.GetComponent<Rigidbody>().isKinematic = false;
			}

			GameManager.instance.uIManager.controlsText.text = "";

			currentItem.GetComponent<Rigidbody>().AddForce(playerCam.forward * 200f);

			if(currentItem.GetComponent<AudioSource>())
			{
				StartCoroutine(PlayAudioOnThrow(currentItem.GetComponent<AudioSource>()));
			}

			inHand = false;

			inHandAnemometer = false;

			inHandCount--;
				
			anemometer.isRotating = false;
				
			anemometer.GlowOffInstant();

			GameManager.instance.firstPersonController.canZoomIn = true;
		}
		else if(currentItemType == CurrentItemType.Compass)
		{
			currentItem.transform.parent = null;

			if(currentItem.GetComponent<Rigidbody>() == null)
			{
				currentItem.AddComponent<Rigidbody>();
			}
			else
			{
				currentItem.GetComponent<Rigidbody>().isKinematic = false;
			}

			GameManager.instance.uIManager.controlsText.text = "";

			currentItem.GetComponent<Rigidbody>().AddForce(playerCam.forward * 200f);

			if(currentItem.GetComponent<AudioSource>())
			{
				StartCoroutine(PlayAudioOnThrow(currentItem.GetComponent<AudioSource>()));
			}

			inHand = false;

			inHandCompass = false;

			inHandCount--;

			GameManager.instance.firstPersonController.canZoomIn = true;
		}
		else if(currentItemType == CurrentItemType.Wood)
		{
			currentItem.transform.parent = null;

			if(currentItem.GetComponent<Rigidbody>() == null)
			{
				currentItem.AddComponent<Rigidbody>();
			}
			else
			{
				currentItem.GetComponent<Rigidbody>().isKinematic = false;
			}

			GameManager.instance.uIManager.controlsText.text = "";

			currentItem.GetComponent<Rigidbody>().AddForce(playerCam.forward * 200f);

			if(currentItem.GetComponent<AudioSource>())
			{
				StartCoroutine(PlayAudioOnThrow(currentItem.GetComponent<AudioSource>()));
			}

			inHand = false;

			inHandWood = false;

			inHandCount--;
		}
		else if(currentItemType == CurrentItemType.Mug)
		{
			currentItem.transform.parent = null;

			if(currentItem.GetComponent<Rigidbody>() == null)
			{
				currentItem.AddComponent<Rigidbody>();
			}
			else
			{
				currentItem.GetComponent<Rigidbody>().isKinematic = false;
			}

			GameManager.instance.uIManager.controlsText.text = "";

			currentItem.GetComponent<Rigidbody>().AddForce(playerCam.forward * 200f);

			if(currentItem.GetComponent<AudioSource>())
			{
				StartCoroutine(PlayAudioOnThrow(currentItem.GetComponent<AudioSource>()));
			}

			inHand = false;

			inHandMug = false;

			inHandCount--;
		}
		else if(currentItemType == CurrentItemType.Spray)
		{
			// A spray with canThrow false stays in hand, as with G.
			if(spray.canThrow)
			{
				spray.mySequence.Kill();
					
				currentItem.transform.parent = null;

				if(currentItem.GetComponent<Rigidbody>() == null)
				{
					currentItem.AddComponent<Rigidbody>();
				}
				else
				{
					currentItem.GetComponent<Rigidbody>().isKinematic = false;
				}

				GameManager.instance.uIManager.controlsText.text = "";

				currentItem.GetComponent<Rigidbody>().AddForce(playerCam.forward * 200f);

				if(currentItem.GetComponent<AudioSource>())
				{
					StartCoroutine(PlayAudioOnThrow(currentItem.GetComponent<AudioSource>()));
				}

				inHand = false;

				inHandSpray = false;

				inHandCount--;
			}
		}
		else if(currentItemType == CurrentItemType.Bucket)
		{
			// Only an empty bucket is released, and releasing it also switches off the campfire's
			// water colliders.
			if(!bucket.isfilled)
			{
				currentItem.transform.parent = null;

				if(currentItem.GetComponent<Rigidbody>() == null)
				{
					currentItem.AddComponent<Rigidbody>();
				}
				else
				{
					currentItem.GetComponent<Rigidbody>().isKinematic = false;
				}

				GameManager.instance.uIManager.controlsText.text = "";

				currentItem.GetComponent<Rigidbody>().AddForce(playerCam.forward * 200f);

				if(currentItem.GetComponent<AudioSource>())
				{
					StartCoroutine(PlayAudioOnThrow(currentItem.GetComponent<AudioSource>()));
				}

				inHand = false;

				inHandBucket = false;

				inHandCount--;
				
				GameManager.instance.campfireManager.waterColliderParent.SetActive(false);
			}
		}
		else if(currentItemType == CurrentItemType.Casserole)
		{
			currentItem.transform.parent = null;

			if(currentItem.GetComponent<Rigidbody>() == null)
			{
				currentItem.AddComponent<Rigidbody>();
			}
			else
			{
				currentItem.GetComponent<Rigidbody>().isKinematic = false;
			}

			GameManager.instance.uIManager.controlsText.text = "";

			currentItem.GetComponent<Rigidbody>().AddForce(playerCam.forward * 200f);

			if(currentItem.GetComponent<AudioSource>())
			{
				StartCoroutine(PlayAudioOnThrow(currentItem.GetComponent<AudioSource>()));
			}

			inHand = false;

			inHandCasserole = false;

			inHandCount--;
				
			GameManager.instance.watchTowerManager.casseroleColliderInsideFridge.enabled = false;
			
			// The same Seq4 subtitle as the G throw of the casserole.
			if(GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq4 && GameManager.instance.watchTowerManager.seq4FoodEaten)
			{
				GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "FoodInFridge"), 5);
			}
		}
		else if(currentItemType == CurrentItemType.FridgeFood)
		{
			currentItem.transform.parent = null;

			if(currentItem.GetComponent<Rigidbody>() == null)
			{
				currentItem.AddComponent<Rigidbody>();
			}
			else
			{
				currentItem.GetComponent<Rigidbody>().isKinematic = false;
			}

			GameManager.instance.uIManager.controlsText.text = "";

			currentItem.GetComponent<Rigidbody>().AddForce(playerCam.forward * 200f);

			if(currentItem.GetComponent<AudioSource>())
			{
				StartCoroutine(PlayAudioOnThrow(currentItem.GetComponent<AudioSource>()));
			}

			inHand = false;

			inHandFridgeFood = false;

			inHandSauce = false;

			inHandCheese = false;
				
			inHandPepperoni = false;
				
			inHandPasta = false;
			
			inHandTomato = false;
			
			inHandPea = false;

			inHandCount--;

			GameManager.instance.uIManager.controlsText.text = "";
		}
	}
}
