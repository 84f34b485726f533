/*
 * Drives the watch tower scene as a chain of numbered sequences, with the public fields holding
 * scene objects, audio sources, materials and per-sequence progress flags that the sequence
 * methods read and set. Awake runs first and, when the scene was entered from the main menu,
 * switches the testing helper out of test mode and clears the menu flag. Start then reads which
 * sequence to begin from player prefs, resets that pref to 1 for the next play, and either runs
 * the full Seq1 setup or sets `seq` and launches that sequence's intro fade. Each frame, Update
 * hands off to the update method of the current sequence from Seq3 to Seq8 and then always runs
 * the shared per-frame update. Seq1Start puts lights, materials, blinds, clock, audio levels and
 * props into their first-night state and schedules a delayed opening subtitle.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.Animations.Rigging;
public partial class WatchTowerManager : MonoBehaviour
{
    /// <summary>
    /// Current story sequence. Update reads it every frame to pick the per-sequence update, and the
    /// delayed Seq1 subtitle checks it so the line is skipped if the story has already moved on.
    /// </summary>
    public Seq seq;
    /// <summary>
    /// Seq1 temperature, rounded down to one decimal in Seq1Start: a roll of 12.37 becomes 123.7,
    /// then 123, then 12.3. The int cast truncates toward zero, so a roll of -4.56 becomes -4.5.
    /// </summary>
    public float seq1Temp;
    /// <summary>
    /// Seq1 wind speed as a whole number. The random roll is cast to int, which drops any fraction.
    /// </summary>
    public int seq1Wind;
    //skybox - default
    public Material defaultSkybox;
    public Color defaultFogColor;
    public float defaultFogDensity;
    //lights
    public GameObject lightNight;
    //directional light transform
    public Transform directionalLight;
    //additional objects
    public NM_Wind wind;
    public AudioSource windAS;
    //layer mask
    public LayerMask layerMask;
    //main objects
    public GameObject table;
    public GameObject chair;
    public GameObject computer;
    //for getting up from chair
    public GameObject playerOnComputer;
    //moving cam - child of the player on chair
    public DrivingCam movingCam;
    //fov zoom - child of the moving cam
    public FovZoom fovZoom;
    //camera for sitting - child of the fov zoom and is the main camera
    public Camera sittingCam;

    public GameObject door;
    public bool isPlayerInside;
    public AudioSource keyAS;
    public AudioSource doorOpenAS;
    public AudioSource doorCloseAS;

    public GameObject lightSwitchCollider;
    public GameObject lightSwitch;
    /// <summary>
    /// Its emission is switched on in Seq1Start while the tube light, middle light and lamp are all
    /// off.
    /// </summary>
    public Material lightSwitchBox;
    public GameObject middleLight;
    public GameObject tubeLight;
    /// <summary>
    /// Seq1Start turns off the `_EMISSION` keyword on this material, so the tube does not glow
    /// while its light object is inactive.
    /// </summary>
    public Material tubeLightMaterial;
    public AudioSource switchAS;

    public GameObject generator;
    public GameObject redLight;
    public GameObject greenLight;
    public AudioSource generatorTurnOnAS;
    public AudioSource generatorRunningAS;

    public GameObject lamp;
    /// <summary>
    /// Dimmed through its `_Brightness` float rather than an emission keyword. Seq1Start sets it to
    /// 0.
    /// </summary>
    public Material lampMaterial;
    public Material lampMaterial2;

    public Material radioScreenMaterial;

    /// <summary>
    /// Each blind here has CloseAtStart called on it when Seq1 begins.
    /// </summary>
    public TowerSunBlind[] towerSunBlinds;
    public TowerSunBlind[] towerSunBlindsSeq6Close;

    /// <summary>
    /// Position of the player within the tower area. Seq1Start sets it to OutsideDownstairs because
    /// the first night begins outside.
    /// </summary>
    public State state;
    public bool isGeneratorOn;
    public bool isLocked;//when head is down and chair is moving down we dont want to stand up from chair
    public GameObject radioCollider;
    public Transform radioLookAt;//this will be used when we press key to interact with the radio
    public Transform radioLookAtStanding;
    public Transform radioLookAtBed;
    public AudioSource radioAS1;//the sound is played once in seq1
    public AudioSource radioAS2;//the sound is played in loop in seq2, seq3 and on
    public AudioSource radioStaticAS;//bg static that is played when connor talks on the phone
    public AudioSource radioUnintellegibleAS;
    public AudioSource radioBeepAS;
    public bool turnBeepAfterDialogue;//have to wait for the beep sound to end
    bool phoneClosedFirstTime;
    public GameObject stoveDoor;
    public bool isStoveOpen;
    public AudioSource stoveAS;
    public bool firstRadioConversationDone;
    bool repeatStoveConvo;
    bool stoveConvoDone;
    public bool firewoodConvoOnce;
    public BoxCollider woodCheck;//where the wood is placed on the stove
    public Transform woodStovePosition;//wood is placed here at first
    public GameObject wood;
    public GameObject woodPrevSeq;
    public GameObject subTriggerConnorOnRadio;
    public bool toTriggerStoveConvo;
    public bool woodInStove;
    public Material radioLightMaterial;
    public GameObject radioLight;
    public bool radioLightOn;
    public bool isRadioBlinking;
    public float blinkingTimer;
    public RadioVoiceOver radioVoiceOver;
    //if gas is on the wood then we need to play the fire audio right away
    public bool gasOnWood;
    public ParticleSystem fireStove;
    public AudioSource fireAS;
    public bool fireLit;
    public GameObject fireLight;

    public GameObject bed;

    public GameObject lightSwitchShedCollider;
    public GameObject lightSwitchShed;
    public bool isShedLightOn;
    public GameObject shedLight;
    public Material shedLightMaterial;
    public AudioSource switchShedAS;

    public Transform thermometerRedLine;
    public GameObject thermometerCollider;

    public AudioSource windTowerAS;

    /// <summary>
    /// Mixer level for the "Ambience" group. Seq1Start applies it at once, since the player starts
    /// outside.
    /// </summary>
    public float ambienceLevelOutside;
    public bool askAboutReport;
    public bool reportDone;

    public GameObject woodStorage;
    public bool canPickUpWood;

    public GameObject[] seq1Subs;

    /// <summary>
    /// Seq1Start sets only the X euler angle of each arm, from the Seq1 clock values plus fixed
    /// offsets.
    /// </summary>
    public Transform clockArmHour;
    public Transform clockArmMinute;
    public Radio radio;
    //appliances
    //microwave
    public GameObject microwaveDoor;
    public GameObject microwaveLight;
    bool microwaveDoorOpen;
    public AudioSource microwaveOpenAS;
    public AudioSource microwaveCloseAS;
    //fridge
    public GameObject fridgeDoor;
    public GameObject fridgeLight;
    public bool fridgeDoorOpen;
    public AudioSource fridgeRunningAS;//loop
    public AudioSource fridgeOpenAS;
    public AudioSource fridgeCloseAS;
    //oven inside stove
    public GameObject ovenDoor;
    public GameObject ovenLight;
    bool ovenDoorOpen;
    public AudioSource ovenOpenAS;
    public AudioSource ovenCloseAS;
    public Anemometer anemometer;
    public bool insideShack;

    public GameObject binoculars;
    public Binoculars bino;
    public AudioClip[] keyboardSounds;
    public AudioSource keyboardAS;
    /// <summary>
    /// Seq1Start deactivates every object in this array, and floodLight's emission is turned off
    /// with them.
    /// </summary>
    public GameObject[] outsideLights;
    public Material floodLight;

    public PortaPotty portaPotty;

    public GameObject osborneFireFinder;
    public Gas gas;


    public bool pointingAtBed;

    public GameObject seq1UpstairsBlocker;

    public bool seqPeed;
    public bool seq1AfterConvo1;
    public Color fogColorSeq2;
    public Material skyboxSeq2;
    public GameObject playerInBed;
    public DrivingCam bedMovingCam;
    public FovZoom bedFovZoom;
    public Camera bedCam;
    bool triggerConnerCheckConvo;
    bool inPeeTrigger;
    public GameObject peeTrigger;
    public GameObject playerPee;
    [HideInInspector]
    public bool inPeeMode;
    [HideInInspector]
    public bool peed;
    public PeeTrigger peeTri;
    public GameObject badGuyFlashLight;
    public AudioSource wolfHowlAS;
    [HideInInspector]
    public bool WolfAndLightDone;
    public GameObject WolfAndLightTrigger;
    public BadGuyWatchtower badGuy;

    public Renderer otherTower;
    public Material otherTowerOff;
    public Material otherTowerOn;
    public GameObject bedSideLampLight;
    public Material bedSideLamp;

    public AudioSource EerieStringsAudioSource;
    /// <summary>
    /// Seq1Start deactivates every object here so none of the Seq2 subtitles can show during the
    /// first night.
    /// </summary>
    public GameObject[] seq2Subs;

    /// <summary>
    /// This and the other HideInInspector fields stay public and serialized but do not appear in
    /// the Inspector, so their values come from code.
    /// </summary>
    [HideInInspector]
    public float seq2Temp;
    [HideInInspector]
    public int seq2Wind;

    public GameObject woodpileLater;

    public Color fogColorSeq3;
    public Material skyboxSeq3;
    public Color ambientColorSeq3;
    public GameObject lightEvening;
    public Transform fpsPositionSeq3;
    [HideInInspector]
    public float seq3Temp;
    [HideInInspector]
    public int seq3Wind;
    public AudioClip eveningAmb;//audio clip
    public GameObject birdsFlock;//a flock of birds flies by
    /// <summary>
    /// Seq1Start hides the casserole object and shows the day-one casserole, knife and board in its
    /// place.
    /// </summary>
    public Mug mug;
    public Transform mugInHand;
    public PictureMode pictureMode;//to flash Image 
    public GameObject playerCoffee;
    public DrivingCam playerCoffeeMovingCam;
    [HideInInspector]
    public bool seq3NextClick;
    [HideInInspector]
    public int sips;
    [HideInInspector]
    public int clicks;
    [HideInInspector]
    public bool seq3CanGetOff;
    public GameObject smoke;
    bool seq3StandUp1Done;
    bool seq3CampersDone;//it means that seq has been complete
    bool seq3CheckSmoke;
    bool seq3SawSmoke;
    bool seq3StandUp2Done;
    bool seq3CheckCampersDone;
    public GameObject laceyTrailTrigger;
    public GameObject seq3TrailBlockers;

    /// <summary>
    /// The Header attributes here and below only group the fields in the Inspector and do not
    /// change behaviour.
    /// </summary>
    [Header("Sequence 4")]
    public Color fogColorSeq4;
    public Material skyboxSeq4;
    public Transform fpsPositionSeq4;
    [HideInInspector]
    public float seq4Temp;
    [HideInInspector]
    public int seq4Wind;
    public Casserole casserole;
    public GameObject casseroleDay1;
    public GameObject knife;
    public GameObject board;
    public GameObject stoveInsideCollider;
    public GameObject insideStovePosition;//this is the place where we put the food
    public AudioSource casseroleInsideStoveAS;
    [HideInInspector]
    public bool seq4CasseroleInsideStove;
    [HideInInspector]
    public bool seq4OvenLocked;
    public Material ovenMaterial;
    public AudioSource ovenRunningAS;
    public AudioSource ovenDoneAS;
    public GameObject playerInBedEating;
    public Transform casseroleParent;
    public Transform casseroleParentInsideFridge;//Inside - casserole goes here
    public BoxCollider casseroleColliderInsideFridge;
    public AudioSource casseroleInsideFridgeAS;
    [HideInInspector]
    public bool seq4FoodCooked;
    bool seq4FoodJustCooked;
    bool seq4ConvoDone;
    bool seq4Convo2Done;
    bool seq4TextsDone;
    [HideInInspector]
    public bool seq4ReportDone;
    [HideInInspector]
    public bool seq4FoodEaten;
    bool seq4FireLit;
    bool seq4StandUpDone;
    public GameObject spray;
    public BearSpray bearSprayinHand;
    public AudioSource whistleShackAS;
    public AudioSource behindShackFootsteps;
    public bool seq4WhistleStopped;

    [Header("Sequence 5")]
    [HideInInspector]
    public float seq5Temp;
    [HideInInspector]
    public int seq5Wind;
    public AudioSource whistlingAS;
    public AudioSource seq5PainoAS;
    public AudioSource ambLoopAS;
    public AudioSource harpAS;
    public AudioSource scaryViolinAS;
    public Cultist cultist;
    public GameObject lightSeq5;
    public GameObject playerBed;
    public GameObject playerInBedSeq5;
    public Camera playerInBedSeq5Camera;
    public DrivingCam bedMovingCamSeq5;
    public FovZoom bedFovZoomSeq5;
    public Camera bedCamSeq5;
    public GameObject skullParent;
    public GameObject[] seq5Triggers;
    public AudioSource hauntingAS;
    public AudioClip farHunt;
    public AudioClip closeHunt;
    public AudioSource glitchBeforeQuitAS;
    public AudioSource heartBeatAS;
    public AudioSource guyScreamAS;
    public AudioSource lowDeepAS;
    public AudioSource knifeStabAS;
    public GameObject sickleOnBelt;
    public GameObject sickleInHand;
    [HideInInspector]
    public bool seq5LowDeepPlayed;
    public GameObject jumpscareLight;
    public GameObject cultistFlashlight;
    public AudioSource cultistFlashlightOffAS;
    //camera stuff
    public CameraFilterPack_3D_Anomaly anomaly;
    public CameraFilterPack_Blur_Focus blurFocus;
    public CameraFilterPack_Distortion_Dream distortionDream;
    public CameraFilterPack_Real_VHS realVHS;
    public CameraFilterPack_Film_Grain filmGrain;
    public CameraFilterPack_AAA_Blood_Plus bloodPlus;
    public GameObject cheese;
    public GameObject pasta;
    public GameObject pepperoni;
    public GameObject sauce;
    public GameObject tomato;
    [HideInInspector]
    public bool seq5HarpPlayed;
    [HideInInspector]
    public bool seq5CanGetOutOfBed;
    [HideInInspector]
    public bool seq5CultistWalking;//cultist is walking near the tower upstairs when player goes to the bed
    [HideInInspector]
    public bool seq5JumpscareHaunting;
    [HideInInspector]
    public bool seq5WaitForFarScare;
    [HideInInspector]
    public bool seq5CloseJumpscare;
    [HideInInspector]
    public bool seq5FarJumpscare;
    [HideInInspector]
    public bool seq5TriggerJumpScareWhenLook;
    public bool seq5TriggerJumpScareDownStairs;
    [HideInInspector]
    public bool seq5CultistWaiting;
    [HideInInspector]
    public bool seq5CultistGone;//when jumpscare is done
    [HideInInspector]
    public bool seq5ConvoDone;
    [HideInInspector]
    public bool seq5SubsAfterConvoDone;

    [HideInInspector]
    public bool seq5SubsSkullsDone;
    [HideInInspector]
    public bool seq5AmbStopped;
    [HideInInspector]
    public bool seq5cultistOnScreen;
    [HideInInspector]
    public bool seq5SkullSeen;
    public GameObject seq5CultistGoneTrigger;
    public GameObject seq5CultistDisableTrigger;//to trigger down stair Jumpscare

    [Header("Sequence 6")]
    public Transform seq6FpsPosition;
    public GameObject playerBino;
    public DrivingCam playerBinoMovingCam;
    public Camera playerBinoCam;
    public GameObject seq6Binoculars;

    public ParticleSystem flarePS;
    public ParticleSystem flareLightPS;
    public GameObject flareLight;
    public AudioSource flareAS;
    ParticleSystem.Particle[] flareLightParticles; // Create an array to store particle information

    [HideInInspector]
    public float seq6Temp;
    [HideInInspector]
    public int seq6Wind;
    [HideInInspector]
    public bool seq6BinoCleaned;
    [HideInInspector]
    public bool seq6Convo1Done;
    [HideInInspector]
    public bool seq6HaveToTriggerAnxious;
    [HideInInspector]
    public bool seq6BillyOutside;
    [HideInInspector]
    public bool seq6BillyOpened;
    public bool seq6FoodEaten;
    public bool seq6ReportDone;
    [HideInInspector]
    public bool seq6CasseroleInsideMicrowave;
    [HideInInspector]
    public bool seq6MicrowaveOn;
    [HideInInspector]
    public bool seq6FireLit;
    [HideInInspector]
    public bool seq6BadGuyAppeared;
    [HideInInspector]
    public bool seq6BadGuyOnScreen;
    [HideInInspector]
    public bool seq6BadGuyJumpscareDone;
    public bool seq6PlayerInConvoTrigger;
    [HideInInspector]
    public bool seq6TalkingToBilly;
    [HideInInspector]
    public bool seq6TalkingToBadGuy;
    [HideInInspector]
    public bool seq6ConnorStandUpDone;
    [HideInInspector]
    public bool seq6ConnorConvoDone;

    //here supplies box will be placed
    public GameObject suppliesBox;
    public AudioSource mysteryBuilderAs;
    public AudioSource spookySirenAS;
    public AudioSource knockAS;
    public AudioClip[] knocks;
    public ParkRangerTower parkRanger;
    public BoxCollider casseroleColliderInsideMicrowave;
    public AudioSource casseroleInsideMicrowaveAS;
    public AudioSource microwaveLoopAS;
    public AudioSource microwaveEndAS;
    public GameObject microwaveCookingPlane;
    public BadGuyWatchTowerSeq6 badGuySeq6;
    public AudioSource jumpscareBadguyAS;
    public AudioSource heartBeatBadguyAS;
    public GameObject shackEntranceBlock;

    public GameObject[] seq6Triggers;
    public GameObject seq6TriggerAmbDown;
    public AudioSource gasp;
    public AudioSource parkRangerViolinAS;
    public GameObject seq6DownstairsBlocker;

    [Header("Sequence 7")]
    public GameObject rainPrefab;
    [HideInInspector]
    public float seq7Temp;
    [HideInInspector]
    public int seq7Wind;
    public Transform seq7PlayerPosition;
    public CameraFilterPack_Atmosphere_Rain_Pro_3D rainEffect;
    public Color seq7FogColor;
    public Material seq7SkyBox;
    [HideInInspector]
    public bool seq7UpdateDone;
    [HideInInspector]
    public bool seq7PowerOut;
    public AudioSource poweroutBeep;
    public GameObject Seq7FadeOutTrigger;
    public GameObject Seq7DrenchedSubTrigger;
    public AudioClip seq7WindAudioClip;
    [HideInInspector]
    public bool seq7Peed;
    [HideInInspector]
    public bool seq7CanPee;
    public PeeTrigger seq7peeTrigger;
    public GameObject peeStairsTrigger;
    public GameObject peeStairsBlock;

    [Header("Sequence 8")]
    public GameObject seq8TriggerTurnOffConnorLight;
    [HideInInspector]
    public float seq8Temp;
    [HideInInspector]
    public int seq8Wind;
    [HideInInspector]
    public bool seq8ConnorConvo1Done;
    [HideInInspector]
    public bool seq8ConnorConvo2Done;
    [HideInInspector]
    public bool seq8CultSeen;
    [HideInInspector]
    public bool seq8FlashWentOff;
    [HideInInspector]
    public bool seq8LookAtCultist;
    [HideInInspector]
    public bool seq8LookAtCultistUpstairs;
    [HideInInspector]
    public bool seq8LookAtCultistDone;
    [HideInInspector]
    public bool seq8TriggerJumpScare;
    public bool seq8JumpscareHaunting;
    [HideInInspector]
    public bool seq8JumpscareChasing;
    [HideInInspector]
    public bool seq8JumpscareChaseRealise;
    [HideInInspector]
    public bool seq8WaitForFarScare;
    [HideInInspector]
    public bool seq8FarJumpscare;
    [HideInInspector]
    public bool seq8CloseJumpscare;
    [HideInInspector]
    public bool seq8SeenUnderBed;
    [HideInInspector]
    public bool seq8ShiftSubOn;
    public bool seq8JumpscareHaunting2;

    public GameObject colliderDownstairs;
    public GameObject cultCamp;
    public GameObject deadGuy;
    public Transform cultViewpoint;
    public AudioSource cultNoticed;
    public GameObject seq8TriggerConnorStandUp;
    public GameObject seq8TriggerMount;
    public PictureMode seq8PictureMode;

    public GameObject seq8PlayerMount;
    public DrivingCam seq8PlayerMovingCam;
    public bool inMountArea;
    public bool mounted;
    public bool canMount;


    public AudioSource seq8WhistleAS;

    public Rig[] cultistHeads;
    public Animator[] cultistAnimators;
    public CultistCampSeq8[] cultistsInCamp;
    public GameObject playerUnderBed;
    public Transform underBedJumpscarePostion;
    public CultistSeq8 cultistSeq8;

    public GameObject seq8TriggerLookAtCultist;

    public AudioSource pissedOffAS;
    public AudioSource chaseUpstairsAS;

    public micProcess micProcess;
    public AudioClip[] doorSlamClips;
    public AudioSource doorSlamAS;
    public AudioSource doorBreakOpenAS;
    public AudioSource horrorHeartBeatAS;
    public AudioSource tensionAS;
    public AudioSource tensionBeforeTheFallAS;

    bool isStairsFootstepsPlaying;
    public GameObject sickleOnBeltSeq8;
    public GameObject sickleInHandSeq8;

    //camera stuff
    public CameraFilterPack_3D_Anomaly anomalyUnderBed;
    public CameraFilterPack_Blur_Focus blurFocusUnderBed;
    public CameraFilterPack_Distortion_Dream distortionDreamUnderBed;
    public CameraFilterPack_Real_VHS realVHSUnderBed;
    public CameraFilterPack_Film_Grain filmGrainUnderBed;
    public CameraFilterPack_AAA_Blood_Plus bloodPlusUnderBed;

    public DrivingCam movingCamUnderBed;
    public FovZoom fovZoomUnderBed;
    public GameObject jumpScareLightUnderBed;
    public CameraShake cameraShakeUnderBed;
    public Transform underBedJumpscareViewPoint;

    public GameObject seq8TriggerCulsistDownstairsSounds;

    public CultistCrowdSeq8[] cultistCrowd;
    public CultistCrowdSeq8 cultistCrowdAttacker;
    public GameObject[] runningSoundTriggers;
    public AudioSource finalRunningAS;
    public AudioSource reliefAS;
    public AudioSource postReliefAS;
    public GameObject seq8TriggerCulsistRunningSounds;


    public GameObject[] seq8Triggers;
    public GameObject seq8TriggerStopFromGoingUp;

    /// <summary>
    /// Each carried item has three references: a position, an object in the shack, and a position
    /// in the shack.
    /// </summary>
    [Header("Resetting Objects")]
    public GameObject flashLightPosition;
    public GameObject bagPosition;
    public GameObject compassPosition;
    public GameObject anemometerPosition;
    public GameObject binoPosition;
    public GameObject gasPosition;
    public GameObject matchBoxPosition;
    public GameObject bearSprayPosition;

    public GameObject flashLightShack;
    public GameObject compassShack;
    public GameObject anemometerShack;
    public GameObject binoShack;
    public GameObject gasShack;
    public GameObject matchBoxShack;
    public GameObject bearSprayShack;

    public GameObject flashLightPositionShack;
    public GameObject compassPositionShack;
    public GameObject anemometerPositionShack;
    public GameObject binoPositionShack;
    public GameObject gasPositionShack;
    public GameObject matchBoxPositionShack;
    public GameObject bearSprayPositionShack;

    public Seq8Area area;

    /// <summary>
    /// Awake runs before Start, so the testing helper's mode is settled before Start chooses a
    /// sequence.
    /// </summary>
    private void Awake()
    {
        // The flag is 1 only when the scene was opened through the main menu. It is set back to 0
        // at once, so a later load that skips the menu keeps the testing object's inspector
        // setting. A TestingWatchTower must exist in the scene whenever the flag is 1, or the
        // lookup returns null.
        if (PlayerPrefs.GetInt("FromMenu", 0) == 1)//checking if player is entering tower from main menu - this determines if this is a testing watch tower scene or not
        {
            FindAnyObjectByType<TestingWatchTower>().inTestMode = false;
            PlayerPrefs.SetInt("FromMenu", 0);
        }
    }
    /// <summary>
    /// Start begins the chosen sequence once all Awake calls have run.
    /// </summary>
    void Start()
    {
        // Defaults to 1 when the pref was never written. Only 1, 3, 4, 5, 6 and 8 have branches
        // below; any other value, such as 2 or 7, just resets the pref and leaves `seq` unchanged.
        int startSeq = PlayerPrefs.GetInt("StartSeq", 1);
        // Written back before branching, so whichever sequence this run starts from, the next play
        // opens at Seq1 unless something writes StartSeq again.
        PlayerPrefs.SetInt("StartSeq", 1);//every time we hit play, we reset it to Seq1
        if (startSeq == 1)//Seq1
        {
            // Seq1Start sets up the whole first-night state and begins its own intro fade, so
            // `seq` is not assigned here.
            Seq1Start();//Play Seq1 Start() function
        }
        else if (startSeq == 3)//Seq3
        {
            // Sequences from Seq3 onward assume the bag and flashlight are already held. They are
            // given through the static instance because no earlier sequence ran to hand them over.
            TestingWatchTower.instance.SetBagAndFlashLight();//if we arrive in seq3, we have our bag, flashlight, those things initialised
            seq = Seq.Seq3;
            // -80 dB is the mixer's floor, so the Game group is silent when the intro fade
            // coroutine starts.
            GameManager.instance.audioMixer.SetFloat("Game", -80f);
            StartCoroutine(GameManager.instance.uIManager.FadeInWithIntro3());
        }
        else if (startSeq == 4)//Seq4
        {
            seq = Seq.Seq4;
            // Unlike Seq3, Seq5, Seq6 and Seq8, this branch gives no bag or flashlight and leaves
            // the Game mixer level alone. The setup is left to Seq4Start.
            Seq4Start();
        }
        else if (startSeq == 5)
        {
            seq = Seq.Seq5;
            GameManager.instance.audioMixer.SetFloat("Game", -80f);
            TestingWatchTower.instance.SetBagAndFlashLight();
            StartCoroutine(GameManager.instance.uIManager.FadeInWithIntro5());
        }
        else if (startSeq == 6)
        {
            seq = Seq.Seq6;
            GameManager.instance.audioMixer.SetFloat("Game", -80f);
            TestingWatchTower.instance.SetBagAndFlashLight();
            StartCoroutine(GameManager.instance.uIManager.FadeInWithIntro6());
        }
        else if (startSeq == 8)
        {
            seq = Seq.Seq8;
            GameManager.instance.audioMixer.SetFloat("Game", -80f);
            TestingWatchTower.instance.SetBagAndFlashLight();
            StartCoroutine(GameManager.instance.uIManager.FadeInWithIntro8());
        }
    }

    /// <summary>
    /// The early return on pause also skips SeqAllUpdate, so nothing in this manager advances while
    /// the game is paused.
    /// </summary>
    void Update()
    {
        if (GameManager.instance.isPaused) return;
        // Seq1 and Seq2 have no per-sequence update and only get the shared update below.
        if (seq != Seq.Seq1 && seq != Seq.Seq2)
        {
            if (seq == Seq.Seq3)
            {
                Seq3Update();
            }
            else if (seq == Seq.Seq4)
            {
                Seq4Update();
            }
            else if (seq == Seq.Seq5)
            {
                Seq5Update();
            }
            else if (seq == Seq.Seq6)
            {
                Seq6Update();
            }
            else if (seq == Seq.Seq7)
            {
                Seq7Update();
            }
            else if (seq == Seq.Seq8)
            {
                Seq8Update();
            }
        }
        // Runs every unpaused frame whatever the sequence, after the sequence-specific update.
        SeqAllUpdate();
    }
    /// <summary>
    /// Seq1Start is public, so it can be called outside Start to reset to the first-night state.
    /// Besides lights and props, it writes the FirstNight pref and starts two coroutines.
    /// </summary>
    public void Seq1Start()
    {
        // Rolls a float between the GameManager limits. The next three lines cut it to one
        // decimal, and the result is passed to SetTemperatureAtStart.
        seq1Temp = UnityEngine.Random.Range(GameManager.instance.seq1MinTemp, GameManager.instance.seq1MaxTemp);
        seq1Temp *= 10f;
        seq1Temp = (int)(seq1Temp);
        seq1Temp /= 10f;
        // Truncated to a whole number: a roll of 7.8 gives 7.
        seq1Wind = (int)UnityEngine.Random.Range(GameManager.instance.seq1MinWind, GameManager.instance.seq1MaxWind);
        SetTemperatureAtStart(seq1Temp);
        state = State.OutsideDownstairs;
        // Closes every blind so the tower starts dark from outside.
        for (int i = 0; i < towerSunBlinds.Length; i++)
        {
            towerSunBlinds[i].CloseAtStart();
        }
        // Controls hint for the flashlight, because the player starts outside at night with the
        // flashlight.
        GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "FlashlightUse");

        // Locked from the start, so standing up from the chair is blocked until the lock is
        // released.
        isLocked = true;
        isLightOn = false;
        isDoorOpen = false;
        middleLight.SetActive(false);
        tubeLight.SetActive(false);
        tubeLightMaterial.DisableKeyword("_EMISSION");
        // Tweens the switch to its off angle over 0.3 seconds with DOTween instead of snapping it,
        // so it matches isLightOn being false.
        lightSwitch.transform.DOLocalRotate(new Vector3(0, lightSwitchOffY, 0), 0.3f);
        lampMaterial.DisableKeyword("_EMISSION");
        lampMaterial2.SetFloat("_Brightness", 0f);
        TurnOffRadioLight();
        shedLight.SetActive(false);
        shedLightMaterial.DisableKeyword("_EMISSION");
        // Emission on while every room light is off, so the switch box stands out in the dark.
        lightSwitchBox.EnableKeyword("_EMISSION");
        GameManager.instance.audioMixer.SetFloat("Ambience", ambienceLevelOutside);
        // Wind loudness for standing outside, matching the Ambience level set on the line above.
        windTowerAS.volume = windOutsideVolume;
        bedSideLamp.DisableKeyword("_EMISSION");
        bedSideLampLight.SetActive(false);
        // Collider off so firewood can't be picked from storage at the start of the first night.
        woodStorage.GetComponent<BoxCollider>().enabled = false;
        foreach (GameObject sub in seq2Subs)
        {
            sub.SetActive(false);
        }
        // Hour arm X is seq1ClockHour plus 35 degrees: with seq1ClockHour at 90 the arm ends at
        // 125. The minute arm's X is seq1ClockMinute minus 20 on the next line.
        clockArmHour.localEulerAngles = new Vector3(seq1ClockHour + 35, clockArmHour.localEulerAngles.y, clockArmHour.localEulerAngles.z);
        clockArmMinute.localEulerAngles = new Vector3(seq1ClockMinute - 20, clockArmHour.localEulerAngles.y, clockArmHour.localEulerAngles.z);

        // Written as 1 each time Seq1 starts.
        PlayerPrefs.SetInt("FirstNight", 1);
        StartCoroutine(GameManager.instance.uIManager.FadeInWithIntro());
        // The radio begins silent. In Seq1 its first message plays once through radioAS1.
        radio.StopAtStart();
        ovenMaterial.DisableKeyword("_EMISSION");
        // The day-one casserole and its knife and board stay visible until a later sequence swaps
        // in the casserole object hidden just below.
        casseroleDay1.SetActive(true);
        knife.SetActive(true);
        board.SetActive(true);
        casserole.gameObject.SetActive(false);
        anemometer.GlowOffInstant();
        Debug.Log("seq1 start is triggered");
        foreach (GameObject light in outsideLights)
        {
            light.SetActive(false);
        }
        floodLight.DisableKeyword("_EMISSION");
        // Started after the intro fade coroutine, so the 5-second wait for the subtitle overlaps
        // the fade.
        StartCoroutine(Seq1StartSub());
        // Set last, after all the resets and both coroutines have been started.
        canGetUpFromChair = true;
    }
    //subs at the start - wait 5 sec, then show them if we are still in seq1
    public IEnumerator Seq1StartSub()
    {
        // WaitForSeconds counts scaled time, so anything that slows or stops time scale also
        // delays this subtitle.
        yield return new WaitForSeconds(5f);
        // Checked after the wait because the sequence can change within those 5 seconds; the
        // subtitle is then dropped instead of showing late.
        if (seq == Seq.Seq1)
        {
            // Shows the localized line from the subtitle table and closes it on its own, so
            // nothing has to hide it later.
            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq1LongHike"));
        }
    }
}
