/*
 * Jumps a Unity scene straight to a chosen point of its story and adds Shift-key debug shortcuts,
 * both only while inTestMode is set. Start moves the first-person player to a marker object, drops
 * the flashlight and bag at their markers, and clears every held-item reference in itemPickUp. On
 * its first call, Update then sets WatchTowerManager's flags and sequence, calls the matching
 * start method and usually starts a UI fade. The oneFrameLater flag links these two steps so the
 * second runs once per scene load. After that, Update only polls keys, and all game state it
 * touches is reached through GameManager.instance.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TestingWatchTower : MonoBehaviour
{
    /// <summary>
    /// Each instance's Awake overwrites this static field, so if a scene held more than one of
    /// these components, the last one to wake would be the one kept.
    /// </summary>
    public static TestingWatchTower instance;

    /// <summary>
    /// Gates both the one-time jump and every hotkey in Update. Clearing it in the Inspector
    /// therefore turns off the shortcuts as well as the scene setup.
    /// </summary>
    public bool inTestMode = true;
    public bool skipStartText;
    public bool skipBootUp;
    /// <summary>
    /// False after Start and true from the first test-mode Update onward. It is what makes Update's
    /// state-setup block run on a single frame instead of every frame.
    /// </summary>
    bool oneFrameLater;

    /// <summary>
    /// Start and Update both test this value with a chain of independent if statements. Because the
    /// enum values are distinct, at most one branch runs in each method. Some values have a branch
    /// in only one of the two methods, so the player and item setup and the story setup can differ
    /// per state.
    /// </summary>
    public TestingState testingState;
    public enum TestingState
    {
        /// <summary>
        /// No branch in Start or Update matches this value, so the scene runs its normal flow and
        /// only the hotkeys are added.
        /// </summary>
        StartAtStart,
        StartInRoom,

        StartSequence2,
        StartSequence3,

        /// <summary>
        /// StartSequence4 and StartSequence4Upstairs have no branch in Start, so the flashlight and
        /// bag are left where the scene put them and stay in itemPickUp's hands.
        /// </summary>
        StartSequence4,
        StartSequence4Upstairs,

        StartSequence5,

        StartSequence6,
        StartSequence6Jumpscare,

        StartSequence7,

        StartSequence8,
        StartSequence8Outside,
        StartSequence8AfterFlash,
        StartSequence8CultistAtX,
        StartSequence8PortaPotty,
    }

    /// <summary>
    /// Only the world position of each marker object is read. None of the markers is moved,
    /// parented or enabled by this component. This one is the target for StartInRoom in Start and
    /// for StartSequence4Upstairs in Update.
    /// </summary>
    public GameObject playerInRoom;
    /// <summary>
    /// Player start point for StartSequence2, StartSequence5 and StartSequence8, all applied in
    /// Start.
    /// </summary>
    public GameObject playerBed;
    /// <summary>
    /// Every Start branch, and SetBagAndFlashLight, drop the flashlight item here and the bag at
    /// bagPosition.
    /// </summary>
    public GameObject flashLightPosition;
    public GameObject bagPosition;
    /// <summary>
    /// Read only by the StartSequence6Jumpscare branch of Update. That branch moves the player a
    /// frame after Start rather than during it.
    /// </summary>
    public GameObject playerOutsideShack;
    /// <summary>
    /// Shared start point for StartSequence8Outside, StartSequence8AfterFlash and
    /// StartSequence8CultistAtX.
    /// </summary>
    public GameObject playerOutsideUpstairs;
    /// <summary>
    /// Read only by the StartSequence8PortaPotty branch of Start.
    /// </summary>
    public GameObject playerInPortaPotty;

    /// <summary>
    /// Start only places the player and items and resets the pickup state. Story and lighting state
    /// is applied one frame later in Update. Nothing happens when inTestMode is false.
    /// </summary>
    // Assigned in Awake, because WatchTowerManager's Start and CultistSeq8's Awake read it.
    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Every branch repeats the same item reset. The branches differ only in where the player is
    /// placed, if anywhere, and in the extra door, generator or porta-potty calls at their ends.
    /// StartSequence3, StartSequence6, StartSequence6Jumpscare and StartSequence7 leave the player
    /// where the scene placed them.
    /// </summary>
    private void Start()
    {
        if (inTestMode)
        {
            // Resetting the flag here guarantees that the next Update runs its one-time setup
            // block for the same testingState.
            oneFrameLater = false;

            if (testingState == TestingState.StartInRoom)
            {
                // The position is written straight onto the transform, without the deactivate and
                // reactivate pair that the Sequence4Upstairs and Sequence6Jumpscare branches of
                // Update use around their moves.
                GameManager.instance.playerFP.transform.position = playerInRoom.transform.position;

                // Hides the screen-space UI and the objectsParent group before the items are taken
                // out of the player's hands.
                GameManager.instance.uIManager.screenSpaceUI.SetActive(false);
                GameManager.instance.uIManager.objectsParent.SetActive(false);

                // Unparenting first matters: setting parent to null keeps the world position, and
                // the next lines then move the items to their markers. If the items were still
                // parented, they would reach the markers but then follow the player as the player
                // moves.
                GameManager.instance.itemPickUp.flashLightItem.transform.parent = null;
                GameManager.instance.itemPickUp.bag.transform.parent = null;

                GameManager.instance.itemPickUp.flashLightItem.transform.position = flashLightPosition.transform.position;
                GameManager.instance.itemPickUp.bag.transform.position = bagPosition.transform.position;

                // Both off calls must come before the reference is nulled a few lines below. These
                // lines also require flashLightItem, bag and flashLight to be assigned in
                // itemPickUp when the scene starts, since each one is dereferenced.
                GameManager.instance.itemPickUp.flashLight.TurnFlashlightOff();
                GameManager.instance.itemPickUp.flashLight.ForceTurnOff();

                // With the references nulled and the three in-hand flags false, itemPickUp holds
                // nothing. The objects themselves stay in the scene at their markers.
                GameManager.instance.itemPickUp.bag = null;
                GameManager.instance.itemPickUp.flashLightItem = null;
                GameManager.instance.itemPickUp.flashLight = null;
                GameManager.instance.itemPickUp.inHandFlashlight = false;
                GameManager.instance.itemPickUp.inHandBag = false;
                GameManager.instance.itemPickUp.inHand = false;

                // Only StartInRoom also starts the generator here. The story flags for this state
                // are set a frame later in Update.
                GameManager.instance.watchTowerManager.OpenDoor();
                GameManager.instance.watchTowerManager.StartGeneratorAtStart();
            }

            if (testingState == TestingState.StartSequence2)
            {
                GameManager.instance.playerFP.transform.position = playerBed.transform.position;

                GameManager.instance.uIManager.screenSpaceUI.SetActive(false);
                GameManager.instance.uIManager.objectsParent.SetActive(false);

                GameManager.instance.itemPickUp.flashLightItem.transform.parent = null;
                GameManager.instance.itemPickUp.bag.transform.parent = null;

                GameManager.instance.itemPickUp.flashLightItem.transform.position = flashLightPosition.transform.position;
                GameManager.instance.itemPickUp.bag.transform.position = bagPosition.transform.position;

                GameManager.instance.itemPickUp.flashLight.TurnFlashlightOff();
                GameManager.instance.itemPickUp.flashLight.ForceTurnOff();

                GameManager.instance.itemPickUp.bag = null;
                GameManager.instance.itemPickUp.flashLightItem = null;
                GameManager.instance.itemPickUp.flashLight = null;
                GameManager.instance.itemPickUp.inHandFlashlight = false;
                GameManager.instance.itemPickUp.inHandBag = false;
                GameManager.instance.itemPickUp.inHand = false;
            }

            // Unlike StartSequence2, this branch does not move the player, so only the items are
            // reset.
            if (testingState == TestingState.StartSequence3)
            {
                GameManager.instance.uIManager.screenSpaceUI.SetActive(false);
                GameManager.instance.uIManager.objectsParent.SetActive(false);

                GameManager.instance.itemPickUp.flashLightItem.transform.parent = null;
                GameManager.instance.itemPickUp.bag.transform.parent = null;

                GameManager.instance.itemPickUp.flashLightItem.transform.position = flashLightPosition.transform.position;
                GameManager.instance.itemPickUp.bag.transform.position = bagPosition.transform.position;

                GameManager.instance.itemPickUp.flashLight.TurnFlashlightOff();
                GameManager.instance.itemPickUp.flashLight.ForceTurnOff();

                GameManager.instance.itemPickUp.bag = null;
                GameManager.instance.itemPickUp.flashLightItem = null;
                GameManager.instance.itemPickUp.flashLight = null;
                GameManager.instance.itemPickUp.inHandFlashlight = false;
                GameManager.instance.itemPickUp.inHandBag = false;
                GameManager.instance.itemPickUp.inHand = false;
            }

            if (testingState == TestingState.StartSequence5)
            {
                GameManager.instance.playerFP.transform.position = playerBed.transform.position;

                GameManager.instance.uIManager.screenSpaceUI.SetActive(false);
                GameManager.instance.uIManager.objectsParent.SetActive(false);

                GameManager.instance.itemPickUp.flashLightItem.transform.parent = null;
                GameManager.instance.itemPickUp.bag.transform.parent = null;

                GameManager.instance.itemPickUp.flashLightItem.transform.position = flashLightPosition.transform.position;
                GameManager.instance.itemPickUp.bag.transform.position = bagPosition.transform.position;

                GameManager.instance.itemPickUp.flashLight.TurnFlashlightOff();
                GameManager.instance.itemPickUp.flashLight.ForceTurnOff();

                GameManager.instance.itemPickUp.bag = null;
                GameManager.instance.itemPickUp.flashLightItem = null;
                GameManager.instance.itemPickUp.flashLight = null;
                GameManager.instance.itemPickUp.inHandFlashlight = false;
                GameManager.instance.itemPickUp.inHandBag = false;
                GameManager.instance.itemPickUp.inHand = false;
            }

            if (testingState == TestingState.StartSequence6)
            {
                GameManager.instance.uIManager.screenSpaceUI.SetActive(false);
                GameManager.instance.uIManager.objectsParent.SetActive(false);

                GameManager.instance.itemPickUp.flashLightItem.transform.parent = null;
                GameManager.instance.itemPickUp.bag.transform.parent = null;

                GameManager.instance.itemPickUp.flashLightItem.transform.position = flashLightPosition.transform.position;
                GameManager.instance.itemPickUp.bag.transform.position = bagPosition.transform.position;

                GameManager.instance.itemPickUp.flashLight.TurnFlashlightOff();
                GameManager.instance.itemPickUp.flashLight.ForceTurnOff();

                GameManager.instance.itemPickUp.bag = null;
                GameManager.instance.itemPickUp.flashLightItem = null;
                GameManager.instance.itemPickUp.flashLight = null;
                GameManager.instance.itemPickUp.inHandFlashlight = false;
                GameManager.instance.itemPickUp.inHandBag = false;
                GameManager.instance.itemPickUp.inHand = false;
            }

            if (testingState == TestingState.StartSequence6Jumpscare)
            {
                GameManager.instance.uIManager.screenSpaceUI.SetActive(false);
                GameManager.instance.uIManager.objectsParent.SetActive(false);

                GameManager.instance.itemPickUp.flashLightItem.transform.parent = null;
                GameManager.instance.itemPickUp.bag.transform.parent = null;

                GameManager.instance.itemPickUp.flashLightItem.transform.position = flashLightPosition.transform.position;
                GameManager.instance.itemPickUp.bag.transform.position = bagPosition.transform.position;

                GameManager.instance.itemPickUp.flashLight.TurnFlashlightOff();
                GameManager.instance.itemPickUp.flashLight.ForceTurnOff();

                GameManager.instance.itemPickUp.bag = null;
                GameManager.instance.itemPickUp.flashLightItem = null;
                GameManager.instance.itemPickUp.flashLight = null;
                GameManager.instance.itemPickUp.inHandFlashlight = false;
                GameManager.instance.itemPickUp.inHandBag = false;
                GameManager.instance.itemPickUp.inHand = false;
            }

            if (testingState == TestingState.StartSequence7)
            {
                GameManager.instance.uIManager.screenSpaceUI.SetActive(false);
                GameManager.instance.uIManager.objectsParent.SetActive(false);

                GameManager.instance.itemPickUp.flashLightItem.transform.parent = null;
                GameManager.instance.itemPickUp.bag.transform.parent = null;

                GameManager.instance.itemPickUp.flashLightItem.transform.position = flashLightPosition.transform.position;
                GameManager.instance.itemPickUp.bag.transform.position = bagPosition.transform.position;

                GameManager.instance.itemPickUp.flashLight.TurnFlashlightOff();
                GameManager.instance.itemPickUp.flashLight.ForceTurnOff();

                GameManager.instance.itemPickUp.bag = null;
                GameManager.instance.itemPickUp.flashLightItem = null;
                GameManager.instance.itemPickUp.flashLight = null;
                GameManager.instance.itemPickUp.inHandFlashlight = false;
                GameManager.instance.itemPickUp.inHandBag = false;
                GameManager.instance.itemPickUp.inHand = false;
            }

            if (testingState == TestingState.StartSequence8)
            {
                GameManager.instance.playerFP.transform.position = playerBed.transform.position;

                GameManager.instance.uIManager.screenSpaceUI.SetActive(false);
                GameManager.instance.uIManager.objectsParent.SetActive(false);

                GameManager.instance.itemPickUp.flashLightItem.transform.parent = null;
                GameManager.instance.itemPickUp.bag.transform.parent = null;

                GameManager.instance.itemPickUp.flashLightItem.transform.position = flashLightPosition.transform.position;
                GameManager.instance.itemPickUp.bag.transform.position = bagPosition.transform.position;

                GameManager.instance.itemPickUp.flashLight.TurnFlashlightOff();
                GameManager.instance.itemPickUp.flashLight.ForceTurnOff();

                GameManager.instance.itemPickUp.bag = null;
                GameManager.instance.itemPickUp.flashLightItem = null;
                GameManager.instance.itemPickUp.flashLight = null;
                GameManager.instance.itemPickUp.inHandFlashlight = false;
                GameManager.instance.itemPickUp.inHandBag = false;
                GameManager.instance.itemPickUp.inHand = false;
            }

            // Besides the item reset, the three outside Sequence 8 variants and the porta-potty
            // variant all open the watchtower door in Start.
            if (testingState == TestingState.StartSequence8Outside)
            {
                GameManager.instance.playerFP.transform.position = playerOutsideUpstairs.transform.position;

                GameManager.instance.uIManager.screenSpaceUI.SetActive(false);
                GameManager.instance.uIManager.objectsParent.SetActive(false);

                GameManager.instance.itemPickUp.flashLightItem.transform.parent = null;
                GameManager.instance.itemPickUp.bag.transform.parent = null;

                GameManager.instance.itemPickUp.flashLightItem.transform.position = flashLightPosition.transform.position;
                GameManager.instance.itemPickUp.bag.transform.position = bagPosition.transform.position;

                GameManager.instance.itemPickUp.flashLight.TurnFlashlightOff();
                GameManager.instance.itemPickUp.flashLight.ForceTurnOff();

                GameManager.instance.itemPickUp.bag = null;
                GameManager.instance.itemPickUp.flashLightItem = null;
                GameManager.instance.itemPickUp.flashLight = null;
                GameManager.instance.itemPickUp.inHandFlashlight = false;
                GameManager.instance.itemPickUp.inHandBag = false;
                GameManager.instance.itemPickUp.inHand = false;
                GameManager.instance.watchTowerManager.OpenDoor();
            }

            if (testingState == TestingState.StartSequence8AfterFlash)
            {
                GameManager.instance.playerFP.transform.position = playerOutsideUpstairs.transform.position;

                GameManager.instance.uIManager.screenSpaceUI.SetActive(false);
                GameManager.instance.uIManager.objectsParent.SetActive(false);

                GameManager.instance.itemPickUp.flashLightItem.transform.parent = null;
                GameManager.instance.itemPickUp.bag.transform.parent = null;

                GameManager.instance.itemPickUp.flashLightItem.transform.position = flashLightPosition.transform.position;
                GameManager.instance.itemPickUp.bag.transform.position = bagPosition.transform.position;

                GameManager.instance.itemPickUp.flashLight.TurnFlashlightOff();
                GameManager.instance.itemPickUp.flashLight.ForceTurnOff();

                GameManager.instance.itemPickUp.bag = null;
                GameManager.instance.itemPickUp.flashLightItem = null;
                GameManager.instance.itemPickUp.flashLight = null;
                GameManager.instance.itemPickUp.inHandFlashlight = false;
                GameManager.instance.itemPickUp.inHandBag = false;
                GameManager.instance.itemPickUp.inHand = false;
                GameManager.instance.watchTowerManager.OpenDoor();
            }

            if (testingState == TestingState.StartSequence8CultistAtX)
            {
                GameManager.instance.playerFP.transform.position = playerOutsideUpstairs.transform.position;

                GameManager.instance.uIManager.screenSpaceUI.SetActive(false);
                GameManager.instance.uIManager.objectsParent.SetActive(false);

                GameManager.instance.itemPickUp.flashLightItem.transform.parent = null;
                GameManager.instance.itemPickUp.bag.transform.parent = null;

                GameManager.instance.itemPickUp.flashLightItem.transform.position = flashLightPosition.transform.position;
                GameManager.instance.itemPickUp.bag.transform.position = bagPosition.transform.position;

                GameManager.instance.itemPickUp.flashLight.TurnFlashlightOff();
                GameManager.instance.itemPickUp.flashLight.ForceTurnOff();

                GameManager.instance.itemPickUp.bag = null;
                GameManager.instance.itemPickUp.flashLightItem = null;
                GameManager.instance.itemPickUp.flashLight = null;
                GameManager.instance.itemPickUp.inHandFlashlight = false;
                GameManager.instance.itemPickUp.inHandBag = false;
                GameManager.instance.itemPickUp.inHand = false;
                GameManager.instance.watchTowerManager.OpenDoor();
            }

            if (testingState == TestingState.StartSequence8PortaPotty)
            {
                GameManager.instance.playerFP.transform.position = playerInPortaPotty.transform.position;

                GameManager.instance.uIManager.screenSpaceUI.SetActive(false);
                GameManager.instance.uIManager.objectsParent.SetActive(false);

                GameManager.instance.itemPickUp.flashLightItem.transform.parent = null;
                GameManager.instance.itemPickUp.bag.transform.parent = null;

                GameManager.instance.itemPickUp.flashLightItem.transform.position = flashLightPosition.transform.position;
                GameManager.instance.itemPickUp.bag.transform.position = bagPosition.transform.position;

                GameManager.instance.itemPickUp.flashLight.TurnFlashlightOff();
                GameManager.instance.itemPickUp.flashLight.ForceTurnOff();

                GameManager.instance.itemPickUp.bag = null;
                GameManager.instance.itemPickUp.flashLightItem = null;
                GameManager.instance.itemPickUp.flashLight = null;
                GameManager.instance.itemPickUp.inHandFlashlight = false;
                GameManager.instance.itemPickUp.inHandBag = false;
                GameManager.instance.itemPickUp.inHand = false;

                // The door is opened before the player is marked as inside the porta-potty.
                // isPlayerInside is set before Close is called, so the flag is already true when
                // Close runs.
                GameManager.instance.watchTowerManager.OpenDoor();
                GameManager.instance.watchTowerManager.portaPotty.isPlayerInside = true;
                GameManager.instance.watchTowerManager.portaPotty.Close();
            }
        }
    }

    /// <summary>
    /// Two parts: a one-shot block guarded by oneFrameLater, then hotkey polling every frame. Each
    /// hotkey fires on the frame its key goes down while either Shift key is held, so the key alone
    /// does nothing.
    /// </summary>
    private void Update()
    {
        if (inTestMode == true)
        {
            if (oneFrameLater == false)
            {
                // The flag is set before any branch runs. If a branch throws, the block is still
                // not retried on the next frame.
                oneFrameLater = true;

                // This branch writes WatchTowerManager's lock, light, generator, door and state
                // fields and its light objects directly, instead of going through a sequence start
                // method as the other branches do.
                if (testingState == TestingState.StartInRoom)
                {
                    GameManager.instance.watchTowerManager.isLocked = false;
                    GameManager.instance.watchTowerManager.isLightOn = true;
                    GameManager.instance.watchTowerManager.isGeneratorOn = true;
                    GameManager.instance.watchTowerManager.state = WatchTowerManager.State.Inside;
                    GameManager.instance.watchTowerManager.middleLight.SetActive(true);
                    GameManager.instance.watchTowerManager.tubeLight.SetActive(true);
                    GameManager.instance.watchTowerManager.lamp.SetActive(true);
                    GameManager.instance.watchTowerManager.lampMaterial.EnableKeyword("_EMISSION");
                    GameManager.instance.watchTowerManager.radioScreenMaterial.EnableKeyword("_EMISSION");
                    // A DOTween tween turns the light switch to a fixed local Y angle over 0.3
                    // seconds instead of snapping it there.
                    GameManager.instance.watchTowerManager.lightSwitch.transform.DOLocalRotate(new Vector3(0f, -41.087f, 0f), 0.3f);
                    GameManager.instance.watchTowerManager.lampMaterial2.SetFloat("_Brightness", 0f);
                    // Clears the on-screen control hint text.
                    GameManager.instance.uIManager.controlsText.text = "";
                    GameManager.instance.watchTowerManager.isDoorOpen = true;
                    GameManager.instance.watchTowerManager.insideFirstTime = false;
                    GameManager.instance.watchTowerManager.PlayerInside();
                    // Wind volume is copied from windInsideVolume to match the Inside state set
                    // above.
                    GameManager.instance.watchTowerManager.windTowerAS.volume = GameManager.instance.watchTowerManager.windInsideVolume;

                    // Coroutines on uIManager and on introText are stopped before the intro text
                    // object is hidden.
                    GameManager.instance.uIManager.StopAllCoroutines();
                    GameManager.instance.uIManager.introText.StopAllCoroutines();
                    GameManager.instance.uIManager.introText.gameObject.SetActive(false);

                    GameManager.instance.watchTowerManager.tubeLightMaterial.EnableKeyword("_EMISSION");

                    // FadeIn runs on this component, not on uIManager, because this component's
                    // StartCoroutine starts it. The uIManager.StopAllCoroutines call above
                    // therefore cannot stop it. This holds for every fade started in this method.
                    StartCoroutine(GameManager.instance.uIManager.FadeIn());
                }

                // Sequences 2, 3, 5, 6, 7 and 8 follow one pattern: stop UI coroutines, hide the
                // intro text, start that sequence's intro fade, mark generator and stove on and
                // the first inside visit done, set seq, then call the start method.
                if (testingState == TestingState.StartSequence2)
                {
                    GameManager.instance.uIManager.StopAllCoroutines();
                    GameManager.instance.uIManager.introText.gameObject.SetActive(false);
                    StartCoroutine(GameManager.instance.uIManager.FadeInWithIntro2());
                    GameManager.instance.watchTowerManager.isGeneratorOn = true;
                    GameManager.instance.watchTowerManager.isStoveOpen = true;
                    GameManager.instance.watchTowerManager.insideFirstTime = false;

                    // seq is assigned before the start method is called, so the value is already
                    // in place when that method runs.
                    GameManager.instance.watchTowerManager.seq = WatchTowerManager.Seq.Seq2;
                    GameManager.instance.watchTowerManager.Seq2Start();
                }

                if (testingState == TestingState.StartSequence3)
                {
                    GameManager.instance.uIManager.StopAllCoroutines();
                    GameManager.instance.uIManager.introText.gameObject.SetActive(false);
                    StartCoroutine(GameManager.instance.uIManager.FadeInWithIntro3());
                    GameManager.instance.watchTowerManager.isGeneratorOn = true;
                    GameManager.instance.watchTowerManager.isStoveOpen = true;
                    GameManager.instance.watchTowerManager.insideFirstTime = false;

                    GameManager.instance.watchTowerManager.seq = WatchTowerManager.Seq.Seq3;
                    GameManager.instance.watchTowerManager.Seq3Start();
                }

                // No fade coroutine is started for this state, unlike the neighbouring sequence
                // branches.
                if (testingState == TestingState.StartSequence4)
                {
                    GameManager.instance.uIManager.StopAllCoroutines();
                    GameManager.instance.uIManager.introText.gameObject.SetActive(false);
                    GameManager.instance.watchTowerManager.isGeneratorOn = true;
                    GameManager.instance.watchTowerManager.isStoveOpen = true;
                    GameManager.instance.watchTowerManager.insideFirstTime = false;

                    GameManager.instance.watchTowerManager.seq = WatchTowerManager.Seq.Seq4;
                    GameManager.instance.watchTowerManager.Seq4Start();
                }

                // This variant leaves the generator, stove and first-visit flags untouched. It
                // moves the player only after Seq4Start has run.
                if (testingState == TestingState.StartSequence4Upstairs)
                {
                    GameManager.instance.uIManager.StopAllCoroutines();
                    GameManager.instance.uIManager.introText.gameObject.SetActive(false);

                    GameManager.instance.watchTowerManager.seq = WatchTowerManager.Seq.Seq4;
                    GameManager.instance.watchTowerManager.Seq4Start();

                    // The player object is deactivated while its position is written and then
                    // reactivated.
                    GameManager.instance.playerFP.SetActive(false);
                    GameManager.instance.playerFP.transform.position = playerInRoom.transform.position;
                    GameManager.instance.playerFP.SetActive(true);

                    GameManager.instance.watchTowerManager.OpenDoor();
                    // Because this assignment comes after Seq4Start and OpenDoor, state ends as
                    // Inside whatever those calls leave behind.
                    GameManager.instance.watchTowerManager.state = WatchTowerManager.State.Inside;
                }

                if (testingState == TestingState.StartSequence5)
                {
                    GameManager.instance.uIManager.StopAllCoroutines();
                    GameManager.instance.uIManager.introText.gameObject.SetActive(false);
                    StartCoroutine(GameManager.instance.uIManager.FadeInWithIntro5());
                    GameManager.instance.watchTowerManager.isGeneratorOn = true;
                    GameManager.instance.watchTowerManager.isStoveOpen = true;
                    GameManager.instance.watchTowerManager.insideFirstTime = false;

                    GameManager.instance.watchTowerManager.seq = WatchTowerManager.Seq.Seq5;
                    GameManager.instance.watchTowerManager.Seq5Start();
                }

                if (testingState == TestingState.StartSequence6)
                {
                    GameManager.instance.uIManager.StopAllCoroutines();
                    GameManager.instance.uIManager.introText.gameObject.SetActive(false);
                    StartCoroutine(GameManager.instance.uIManager.FadeInWithIntro6());
                    GameManager.instance.watchTowerManager.isGeneratorOn = true;
                    GameManager.instance.watchTowerManager.isStoveOpen = true;
                    GameManager.instance.watchTowerManager.insideFirstTime = false;

                    GameManager.instance.watchTowerManager.seq = WatchTowerManager.Seq.Seq6;
                    GameManager.instance.watchTowerManager.Seq6Start();
                }

                // Calls Seq6StartTesting instead of Seq6Start and uses the plain FadeIn instead of
                // a sequence intro fade. After that it moves the player to the outside-shack
                // marker using the same deactivate and reactivate pair.
                if (testingState == TestingState.StartSequence6Jumpscare)
                {
                    GameManager.instance.uIManager.StopAllCoroutines();
                    GameManager.instance.uIManager.introText.gameObject.SetActive(false);
                    StartCoroutine(GameManager.instance.uIManager.FadeIn());
                    GameManager.instance.watchTowerManager.isGeneratorOn = true;
                    GameManager.instance.watchTowerManager.isStoveOpen = true;
                    GameManager.instance.watchTowerManager.insideFirstTime = false;

                    GameManager.instance.watchTowerManager.seq = WatchTowerManager.Seq.Seq6;
                    GameManager.instance.watchTowerManager.Seq6StartTesting();

                    GameManager.instance.playerFP.SetActive(false);
                    GameManager.instance.playerFP.transform.position = playerOutsideShack.transform.position;
                    GameManager.instance.playerFP.SetActive(true);
                }

                if (testingState == TestingState.StartSequence7)
                {
                    GameManager.instance.uIManager.StopAllCoroutines();
                    GameManager.instance.uIManager.introText.gameObject.SetActive(false);
                    StartCoroutine(GameManager.instance.uIManager.FadeInWithIntro7());
                    GameManager.instance.watchTowerManager.isGeneratorOn = true;
                    GameManager.instance.watchTowerManager.isStoveOpen = true;
                    GameManager.instance.watchTowerManager.insideFirstTime = false;
                    GameManager.instance.watchTowerManager.seq = WatchTowerManager.Seq.Seq6;
                    GameManager.instance.watchTowerManager.Seq7Start();
                }

                if (testingState == TestingState.StartSequence8)
                {
                    GameManager.instance.uIManager.StopAllCoroutines();
                    GameManager.instance.uIManager.introText.gameObject.SetActive(false);
                    StartCoroutine(GameManager.instance.uIManager.FadeInWithIntro8());
                    GameManager.instance.watchTowerManager.isGeneratorOn = true;
                    GameManager.instance.watchTowerManager.isStoveOpen = true;
                    GameManager.instance.watchTowerManager.insideFirstTime = false;
                    GameManager.instance.watchTowerManager.seq = WatchTowerManager.Seq.Seq8;
                    GameManager.instance.watchTowerManager.Seq8Start();
                }

                // The four outside Sequence 8 variants share the plain FadeIn and the same flags.
                // The only difference between them is which Seq8Start variant is called.
                if (testingState == TestingState.StartSequence8Outside)
                {
                    GameManager.instance.uIManager.StopAllCoroutines();
                    GameManager.instance.uIManager.introText.gameObject.SetActive(false);
                    StartCoroutine(GameManager.instance.uIManager.FadeIn());
                    GameManager.instance.watchTowerManager.isGeneratorOn = true;
                    GameManager.instance.watchTowerManager.isStoveOpen = true;
                    GameManager.instance.watchTowerManager.insideFirstTime = false;
                    GameManager.instance.watchTowerManager.seq = WatchTowerManager.Seq.Seq8;
                    GameManager.instance.watchTowerManager.Seq8StartOutside();
                }

                if (testingState == TestingState.StartSequence8AfterFlash)
                {
                    GameManager.instance.uIManager.StopAllCoroutines();
                    GameManager.instance.uIManager.introText.gameObject.SetActive(false);
                    StartCoroutine(GameManager.instance.uIManager.FadeIn());
                    GameManager.instance.watchTowerManager.isGeneratorOn = true;
                    GameManager.instance.watchTowerManager.isStoveOpen = true;
                    GameManager.instance.watchTowerManager.insideFirstTime = false;
                    GameManager.instance.watchTowerManager.seq = WatchTowerManager.Seq.Seq8;
                    GameManager.instance.watchTowerManager.Seq8StartAfterFlash();
                }

                if (testingState == TestingState.StartSequence8CultistAtX)
                {
                    GameManager.instance.uIManager.StopAllCoroutines();
                    GameManager.instance.uIManager.introText.gameObject.SetActive(false);
                    StartCoroutine(GameManager.instance.uIManager.FadeIn());
                    GameManager.instance.watchTowerManager.isGeneratorOn = true;
                    GameManager.instance.watchTowerManager.isStoveOpen = true;
                    GameManager.instance.watchTowerManager.insideFirstTime = false;
                    GameManager.instance.watchTowerManager.seq = WatchTowerManager.Seq.Seq8;
                    GameManager.instance.watchTowerManager.Seq8StartCultistAtX();
                }

                if (testingState == TestingState.StartSequence8PortaPotty)
                {
                    GameManager.instance.uIManager.StopAllCoroutines();
                    GameManager.instance.uIManager.introText.gameObject.SetActive(false);
                    StartCoroutine(GameManager.instance.uIManager.FadeIn());
                    GameManager.instance.watchTowerManager.isGeneratorOn = true;
                    GameManager.instance.watchTowerManager.isStoveOpen = true;
                    GameManager.instance.watchTowerManager.insideFirstTime = false;
                    GameManager.instance.watchTowerManager.seq = WatchTowerManager.Seq.Seq8;
                    GameManager.instance.watchTowerManager.Seq8StartPortaPotty();
                }
            }

            // Shift+R reloads the active scene by name. The reload re-creates this component from
            // the scene, so Start and the one-time setup run again with the testingState saved in
            // the scene.
            if (Input.GetKeyDown(KeyCode.R))
            {
                if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                {
                    SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                }
            }

            // Shift+T starts the fade to the computer UI as a coroutine on this component.
            if (Input.GetKeyDown(KeyCode.T))
            {
                if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                {
                    StartCoroutine(GameManager.instance.uIManager.FadeToComputerUI());
                }
            }

            // Shift+M calls StandUpConvo on watchTowerManager directly, with no check of the
            // current sequence.
            if (Input.GetKeyDown(KeyCode.M))
            {
                if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                {
                    GameManager.instance.watchTowerManager.StandUpConvo();
                }
            }

            // Shift+N loads the additive scene through OpenZombie, and Shift+B removes it through
            // CloseZombie. Nothing here checks whether that scene is already loaded, so a second
            // Shift+N adds another copy.
            if (Input.GetKeyDown(KeyCode.N))
            {
                if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                {
                    StartCoroutine(OpenZombie());
                }
            }

            if (Input.GetKeyDown(KeyCode.B))
            {
                if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                {
                    CloseZombie();
                }
            }

            // Shift+P calls the conversation method on watchTowerManager directly.
            if (Input.GetKeyDown(KeyCode.P))
            {
                if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                {
                    GameManager.instance.watchTowerManager.ConversationConnorNoTime();
                }
            }

            // Shift+O sets both report-completion flags at once. It covers the general flag and
            // the Sequence 4 flag.
            if (Input.GetKeyDown(KeyCode.O))
            {
                if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                {
                    GameManager.instance.watchTowerManager.reportDone = true;
                    GameManager.instance.watchTowerManager.seq4ReportDone = true;
                }
            }

            // Shift+L calls PowerOut on watchTowerManager.
            if (Input.GetKeyDown(KeyCode.L))
            {
                if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                {
                    GameManager.instance.watchTowerManager.PowerOut();
                }
            }

            if (Input.GetKeyDown(KeyCode.I))
            {
                if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                {
                    StartCoroutine(GameManager.instance.uIManager.FadeOutWithOutro());
                }
            }

            // Shift plus a digit passes that digit to FadeToSleep, so Shift+2 calls
            // FadeToSleep(2). Only 2, 3, 5, 6 and 7 are handled this way.
            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                {
                    StartCoroutine(GameManager.instance.uIManager.FadeToSleep(2));
                }
            }

            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                {
                    StartCoroutine(GameManager.instance.uIManager.FadeToSleep(3));
                }
            }

            if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                {
                    StartCoroutine(GameManager.instance.uIManager.FadeToSleep(5));
                }
            }

            if (Input.GetKeyDown(KeyCode.Alpha6))
            {
                if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                {
                    StartCoroutine(GameManager.instance.uIManager.FadeToSleep(6));
                }
            }

            if (Input.GetKeyDown(KeyCode.Alpha7))
            {
                if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                {
                    StartCoroutine(GameManager.instance.uIManager.FadeToSleep(7));
                }
            }

            // Shift+8 runs FadeOutSeq7 instead of FadeToSleep.
            if (Input.GetKeyDown(KeyCode.Alpha8))
            {
                if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                {
                    StartCoroutine(GameManager.instance.uIManager.FadeOutSeq7());
                }
            }
        }
    }

    /// <summary>
    /// Loads the scene named "Zombie Game" additively, so the current scene stays loaded underneath
    /// it. The name must match a scene in the build settings. The loop yields one frame at a time
    /// until isDone, and only then do the follow-up steps run.
    /// </summary>
    public IEnumerator OpenZombie()
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync("Zombie Game", LoadSceneMode.Additive);

        while (!operation.isDone)
        {
            yield return null;
        }

        // The black screen is hidden only once loading has finished, so it covers the view for the
        // whole load.
        GameManager.instance.uIManager.computerManager.blackScreen.gameObject.SetActive(false);
        // Making the loaded scene active means GameObjects created afterwards go into it, and its
        // lighting settings apply.
        SceneManager.SetActiveScene(SceneManager.GetSceneByName("Zombie Game"));
        // GameManager's volume is disabled while the other scene is shown. CloseZombie turns it
        // back on.
        GameManager.instance.volume.enabled = false;
    }

    /// <summary>
    /// Reverses OpenZombie's three changes. The unload is started but not awaited, so the volume
    /// and black screen are restored on the same frame, before the scene is actually gone.
    /// </summary>
    public void CloseZombie()
    {
        SceneManager.UnloadSceneAsync("Zombie Game");
        GameManager.instance.volume.enabled = true;
        GameManager.instance.uIManager.computerManager.blackScreen.gameObject.SetActive(true);
    }

    /// <summary>
    /// Repeats the item reset done in each Start branch, with one addition: flashLight.inHand is
    /// cleared, and this must happen before flashLight is nulled a few lines below. Like the Start
    /// branches, it requires flashLightItem, bag and flashLight to be assigned when it is called.
    /// </summary>
    public void SetBagAndFlashLight()
    {
        GameManager.instance.uIManager.screenSpaceUI.SetActive(false);
        GameManager.instance.uIManager.objectsParent.SetActive(false);

        GameManager.instance.itemPickUp.flashLightItem.transform.parent = null;
        GameManager.instance.itemPickUp.bag.transform.parent = null;

        GameManager.instance.itemPickUp.flashLightItem.transform.position = flashLightPosition.transform.position;
        GameManager.instance.itemPickUp.bag.transform.position = bagPosition.transform.position;

        GameManager.instance.itemPickUp.flashLight.TurnFlashlightOff();
        GameManager.instance.itemPickUp.flashLight.ForceTurnOff();
        GameManager.instance.itemPickUp.flashLight.inHand = false;

        // After these lines itemPickUp holds no items. Calling the method a second time would fail
        // at the first dereference of the nulled references.
        GameManager.instance.itemPickUp.bag = null;
        GameManager.instance.itemPickUp.flashLightItem = null;
        GameManager.instance.itemPickUp.flashLight = null;
        GameManager.instance.itemPickUp.inHandFlashlight = false;
        GameManager.instance.itemPickUp.inHandBag = false;
        GameManager.instance.itemPickUp.inHand = false;
    }
}
