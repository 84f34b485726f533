/*
 * A player-driven car whose Rigidbody is turned and moved directly with MoveRotation and
 * MovePosition from one signed motor-force value. FixedUpdate reads input and applies it only
 * while canDrive is set. A coroutine samples speed every physics step for the speedometer needle
 * and the stall check in Update. Update also handles clicking the car to get in and pressing Space
 * to get out when nearly stopped. Getting in or out fades a UI panel to black and swaps the
 * on-foot and in-car player objects. After getting out, the engine must be restarted before input
 * is read again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Animations;
using UnityEngine.Audio;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class carEP2 : MonoBehaviour
{
    // Car physics and movement
    private float horizontalInput;
    private float verticalInput;

    /// <summary>
    /// Signed drive value: positive moves forward, negative reverses. HandleMotor uses it as
    /// forward speed in units per second, and HandleSteer uses it to scale turning.
    /// </summary>
    [SerializeField]
    private float currentMotorForce;

    public float motorForce;
    public float accelerateValue;
    public float reverseMotorForce = 2f;
    public float speed;
    public Transform steeringHandle;
    private bool inBreaking;

    // Car control and UI
    private bool canGetOut;
    private bool initiateCarControls;
    /// <summary>
    /// Fade length in seconds. GetIn and GetOut wait this plus 0.5 s before swapping players, so
    /// the swap happens behind a fully black panel.
    /// </summary>
    private float blackFadeTime = 1f;
    private Image blackPanel;

    // Player objects
    public GameObject mainPlayer;
    public GameObject carPlayer;

    // UI components
    private TextMeshProUGUI controlsText;

    // Rigidbody component
    private Rigidbody carRB;

    // Car interaction points
    public Transform getOutHere; 
    public Transform speedPointer; 
    private float distance;
    private Ray ray; 
    [HideInInspector]
    public bool inCar;
    private bool canDrive;
    private bool engineStartPlay; 
    private bool breakdownLightsCalled; 

    // Car damage and smoke
    public Transform bonnet; 
    public Transform carBreakdownRestT;
    public ParticleSystem batterySmoke;
    private float headLightsMaxIntensity;
    /// <summary>
    /// Counts failed start attempts in the breakdown state. At two or more, GetOut parks the car at
    /// carBreakdownRestT with the bonnet open.
    /// </summary>
    private int startTriesAtBreakdown;
    public Material carBody; 
    public GameObject breakdownLights;

    public GameObject playerPurse;
    public bool lowFuel;

    [HeaderAttribute("HEAD LIGHTS")]
    public float headLightsGetOutIntensity = 1f;
    public bool lightsOffWhenOut;

    // Collision and cooldown
    private bool hitCooldown;
    private bool turnOnLightWhenEnter;
    public Light light1;
    public Light light2; 
    public float handelingFactor = 3f;

    // CAR POINTS (TEST ONLY)
    [HeaderAttribute("CAR POINTS (TEST ONLY)")]
    public bool startPoint;
    public bool lowFuelPoint;
    public bool gasStationPoint;
    public bool handCarPoint;
    public bool bridgeCarPoint;
    public bool breakdownCarPoint;

    // Car points
    public Transform StartPointT;
    public Transform lowFuelPointT;
    public Transform gasStationPointT;
    public Transform handCarPointT;
    public Transform bridgeCarPointT;
    public Transform breakdownCarPointT;

    // Audio components
    [HeaderAttribute("AUDIO CLIPS")]
    public AudioSource acclerateAudiosource;
    public AudioSource idleAudiosource; 
    public AudioSource handbreakAudiosource;
    public AudioSource carHitAS; 
    public AudioSource engineStartAS;
    public AudioSource eerieAS;
    public AudioClip carAcclerateSound;
    public AudioClip carIdleSound; 
    public AudioClip carDoorSound;
    public AudioClip handbreakSound;
    public AudioClip engineStartSound;
    public AudioClip engineFailStart;
    public AudioClip eerieSound;

    // Text components
    public TMP_Text toDriveControlsText;

    // Starting delay
    private bool startDelayDone;

    // Called when the game object is started
    void Start()
    {
        carRB = GetComponent<Rigidbody>();
        // Both lookups need an object with that tag in the scene. Otherwise FindGameObjectWithTag
        // returns null and GetComponent throws.
        blackPanel = GameObject.FindGameObjectWithTag("BlackPanel").GetComponent<Image>();
        controlsText = GameObject.FindGameObjectWithTag("ControlsText").GetComponent<TextMeshProUGUI>();

        // Keeps speed current for Update and the needle while the object stays active, even when
        // the car is not being driven.
        StartCoroutine(CalcSpeed());

        startDelayDone = true;

        // Read before HeadLightsOn or any dimming, so it holds the lights' configured intensity,
        // which is later used to restore both headlights.
        headLightsMaxIntensity = light1.intensity;
        batterySmoke.Stop();
        HeadLightsOn();

        toDriveControlsText.enabled = false;
    }

    // Called when the game object is enabled
    void OnEnable()
    {
    }

    // Called when the game object is disabled
    void OnDisable()
    {
    }

    // Called when the scene starts
    void SceneStarted()
    {
        inCar = true;
        canDrive = true;
        gameObject.tag = "Car";
        canGetOut = true;
        toDriveControlsText.enabled = true;
        StartCoroutine(ClearControlsText());
    
        // The test flags are checked in order with no else, so if several are set the last one
        // wins. startPoint and lowFuelPoint move the car but keep its rotation and motorForce.
        if (startPoint)
        {
            transform.position = StartPointT.position;
        }

        if (lowFuelPoint)
        {
            transform.position = lowFuelPointT.position;
        }

        if (gasStationPoint)
        {
            transform.position = gasStationPointT.position;
            transform.rotation = gasStationPointT.rotation;
            motorForce = 9;
        }

        if (handCarPoint)
        {
            transform.position = handCarPointT.position;
            transform.rotation = handCarPointT.rotation;
            motorForce = 9;
        }

        if (bridgeCarPoint)
        {
            transform.position = bridgeCarPointT.position;
            transform.rotation = bridgeCarPointT.rotation;
            motorForce = 9;
        }

        if (breakdownCarPoint)
        {
            transform.position = breakdownCarPointT.position;
            transform.rotation = breakdownCarPointT.rotation;
            motorForce = 6.7f;
        }

        acclerateAudiosource.volume = 0;
        // The car starts with force 6 while standing still, which would trip the stall check in
        // Update at once. initiateCarControls stays false for three seconds to hold that check
        // off.
        currentMotorForce = 6;
        StartCoroutine(initiateCarControlsWait());
    }

    // Wait before initiating car controls
    IEnumerator initiateCarControlsWait()
    {
        yield return new WaitForSeconds(3f);
        initiateCarControls = true; 
    }

    // Called at fixed intervals
    private void FixedUpdate()
    {
        if (canDrive)
        {
            GetInput();
            HandleSteer();
            AccelerateMotor();
            HandleMotor();
        }
    }

    // Called every frame
    private void Update()
    {
        // Strong drive with little measured movement counts as blocked. Force 6 should give a
        // speed of about 60, so a speed under 10 means the car is stuck; the force is cut to 0 and
        // the hit sound plays.
        if (currentMotorForce > 3 && speed < 10 && initiateCarControls)
        {
            currentMotorForce = 0;
            carHitAS.Play();
            hitCooldown = true;
            StartCoroutine(HitCoolDown());
        }
        

        // Getting out is allowed only while the force is inside (-0.3, 1), i.e. nearly stopped.
        // Leaving that window clears the controls text once.
        if (currentMotorForce > -0.3 && currentMotorForce < 1) 
        {
            if (!canGetOut) 
            {
                canGetOut = true;
            }
        }
        else
        {
            if (canGetOut)
            {
                controlsText.text = "";
                canGetOut = false;
            }
        }

        if (canGetOut && inCar && Input.GetKeyDown(KeyCode.Space)) 
        {
             StartCoroutine(GetOut()); 
        }

        // Clicks count only within 4 units of the on-foot player, and only when the mouse ray's
        // first hit is this car's own collider.
        distance = Vector3.Distance(transform.position, mainPlayer.transform.position); 
        ray = Camera.main.ScreenPointToRay(Input.mousePosition); 

        if (Input.GetButtonDown("Fire1"))
        {
            if (distance < 4)
            {
                if (Physics.Raycast(ray, out var hit))
                {
                    if (hit.collider.gameObject == gameObject) 
                    {
                        if (!inCar)
                        {
                            CarClicked(); 
                        }
                    }
                }
            }
        }
    }

    // Handle car clicked event
    private void CarClicked()
    {
        // PlayerPrefs.GetInt returns 0 for a key that was never set, so on a fresh save the player
        // is let in through the second branch.
        if (PlayerPrefs.GetInt("LogsSettled") == 1) // player has moved barrier and settled
        {
            StartCoroutine(GetIn()); // drive away
            return;
        }

        // While LogMoved is not 1, entry is refused only when the alert key is 1, lowFuel is false
        // and ItemBought is 0. When LogMoved is 1 but LogsSettled is not, clicks do nothing.
        if (PlayerPrefs.GetInt("LogMoved") != 1) // player has not moved barrier
        {
            if (PlayerPrefs.GetInt("NorwoodAlert") != 1 || lowFuel || PlayerPrefs.GetInt("ItemBought") != 0) // Norwood hasn't alerted player to barrier
                                                                                                          // the player is in low fuel position
            {
                StartCoroutine(GetIn()); // drive away if Norwoods hasn't alerted player to barrier
            }
        }
    }

    IEnumerator GetIn()
    {
        blackPanel.CrossFadeAlpha(1, blackFadeTime, true);
        // Set before the wait, so a second click during the fade fails the !inCar check in Update
        // and cannot start another GetIn.
        inCar = true;
        yield return new WaitForSeconds(blackFadeTime + 0.5f);
        canDrive = true;

        // Resume lights on
        if (turnOnLightWhenEnter)
        {
            if (turnOnLightWhenEnter)
            {
                light1.intensity = headLightsMaxIntensity;
                light2.intensity = headLightsMaxIntensity;
                HeadLightsOn();
            }
            else
            {
                light1.intensity = headLightsMaxIntensity;
                light2.intensity = headLightsMaxIntensity;
            }

            turnOnLightWhenEnter = false;
        }

        handbreakAudiosource.clip = carDoorSound;

        if (handbreakAudiosource)
        {
            handbreakAudiosource.Play();
        }

        mainPlayer.SetActive(false);
        carPlayer.SetActive(true);

        gameObject.tag = "Car";
        canGetOut = true;

        playerPurse.SetActive(true);

        blackPanel.CrossFadeAlpha(0, blackFadeTime, true);

        // Clears stale axis values. After GetOut, startDelayDone is false, so GetInput leaves
        // these zeros in place until the engine is restarted and the car stays still until then.
        verticalInput = 0;
        horizontalInput = 0;
    }

    IEnumerator GetOut()
    {

        inCar = false;
        startDelayDone = false;

        canDrive = false;

        blackPanel.CrossFadeAlpha(1, blackFadeTime, true);

        handbreakAudiosource.clip = handbreakSound;

        if (handbreakAudiosource)
        {
            handbreakAudiosource.Play();
        }

        yield return new WaitForSeconds(blackFadeTime + 0.5f);

        playerPurse.SetActive(false);

        // After two or more failed starts, the car is parked at carBreakdownRestT with the bonnet
        // raised 45 degrees while the screen is black.
        if (startTriesAtBreakdown >= 2)
        {
            bonnet.transform.localEulerAngles = new Vector3(-45, 0, 0);
            transform.position = carBreakdownRestT.position;
            transform.rotation = carBreakdownRestT.rotation;
        }

        // Off things
        if (light1.enabled)
        {
            if (lightsOffWhenOut)
            {
                HeadLightsOff();
            }
            else
            {
                light1.intensity = headLightsGetOutIntensity;
                light2.intensity = headLightsGetOutIntensity;
            }
            
            turnOnLightWhenEnter = true;
        }

        // Runs after the block above, so with breakdown lights active the headlights end up off
        // while the body emission is set back to white.
        if (breakdownLightsCalled)
        {
            HeadLightsOff();
            carBody.SetColor("_EmissionColor", Color.white);
        }

        mainPlayer.transform.position = getOutHere.position;
        mainPlayer.transform.eulerAngles = new Vector3(0, getOutHere.eulerAngles.y, 0);

        carPlayer.SetActive(false);
        mainPlayer.SetActive(true);

        engineStartPlay = true;

        gameObject.tag = "Clickable";
        controlsText.text = "";

        blackPanel.CrossFadeAlpha(0, blackFadeTime, true);

        if (PlayerPrefs.GetInt("LogsNoticed") == 1 && PlayerPrefs.GetInt("LogMoved") == 0)
        {
            StartCoroutine(BarrierNoticeSubs());
        }
    }

    // Turn off headlights
    public void HeadLightsOff()
    {
        light1.enabled = false;
        light2.enabled = false;
        carBody.SetColor("_EmissionColor", Color.black);
    }

    // Turn on headlights
    public void HeadLightsOn()
    {
        light1.enabled = true;
        light2.enabled = true;
        carBody.SetColor("_EmissionColor", Color.white);
    }

    // Barrier notice subtitle coroutine
    IEnumerator BarrierNoticeSubs()
    {
        yield return new WaitForSeconds(4);
    }

    // Handle car steering
    void HandleSteer()
    {
        // Turn rate in degrees per second scales with the signed force, so the car cannot turn
        // while stopped and steers mirrored in reverse. Input 1, force 6 and factor 3 give 18
        // degrees per second, or 0.36 degrees per 0.02 s step.
        float turnAmount = horizontalInput * (currentMotorForce * handelingFactor);
        // The wheel uses the absolute force, so it turns the same way for the same input in
        // reverse. Input 1 at force 6 gives 18, a target roll of -54 degrees.
        float steerVisual = horizontalInput * Mathf.Abs(currentMotorForce) * 3f;

        // Steer car
        Quaternion turnOffset = Quaternion.Euler(Vector3.up * turnAmount * Time.fixedDeltaTime );
        carRB.MoveRotation(carRB.rotation * turnOffset);

        // Steer wheel
        Quaternion newRotationWheel = Quaternion.Euler(steeringHandle.localEulerAngles.x, steeringHandle.localEulerAngles.y, steerVisual * -3);
        steeringHandle.localRotation = Quaternion.Lerp(steeringHandle.localRotation, newRotationWheel, 6f * Time.fixedDeltaTime);
    }

    // Handle car acceleration
    void AccelerateMotor()
    {
        // Acceleration 
        if (currentMotorForce < (motorForce * verticalInput)) 
        {
           // Chases motorForce times the throttle axis. With motorForce 9, accelerateValue 2 and a
           // 0.02 s step, full throttle adds 0.04 per step below 9 and subtracts 0.04 above it, so
           // the force hovers at the target.
           currentMotorForce += accelerateValue * Time.fixedDeltaTime;
        }
        else
        {
            currentMotorForce -= accelerateValue * Time.fixedDeltaTime;
        }
               

        // Reverse
        if (verticalInput < 0 && currentMotorForce > (reverseMotorForce * -1))
        {
            // Extra push while reversing, applied only until the force reaches -reverseMotorForce.
            // With the values above, input -1 at force 1 changes the force by -0.04 here-above and
            // -0.08 here, so -0.12 per step.
            currentMotorForce -= (accelerateValue * 2) * Time.fixedDeltaTime;
            
        }

        // Slowdown acceleration (only while no throttle is held) & reverse
        if (verticalInput == 0 && currentMotorForce > 0)
        {
            // With no throttle, a positive force also loses 0.04 in the first block, so coasting
            // slows by 0.08 per step in total.
            currentMotorForce -= accelerateValue * Time.fixedDeltaTime;
        }
        else
        {
            if (currentMotorForce < 0) 
            {
                // Pulls a negative force back toward zero whatever the input. In reverse, between
                // 0 and -2 the net change is -0.04 - 0.08 + 0.04 = -0.08 per step. Below -2 the
                // two remaining terms cancel, so reverse levels off just past -reverseMotorForce.
                currentMotorForce += accelerateValue * Time.fixedDeltaTime;
            }
        }
    }

    // Handle car motor movement
    void HandleMotor()
    {
        // Motor
        Vector3 newPos = transform.forward * currentMotorForce * Time.fixedDeltaTime;

        HandleSpeedPointer();

        // Moves forward by force times fixedDeltaTime each step: force 6 at 0.02 s moves 0.12
        // units, i.e. 6 units per second. HandleSpeedPointer is called here, so the needle only
        // updates while driving.
        carRB.MovePosition(transform.position + newPos);
    }

    // Handle speed pointer rotation
    void HandleSpeedPointer()
    {
        // Needle roll is -96.5 minus speed, so a speed of 60 gives -156.5 degrees. The needle
        // approaches it at 2 times fixedDeltaTime per step.
        Quaternion newRotationSpeedPointer = Quaternion.Euler(speedPointer.localEulerAngles.x, speedPointer.localEulerAngles.y, -96.5f - speed);
        speedPointer.localRotation = Quaternion.Lerp(speedPointer.localRotation, newRotationSpeedPointer, 2f * Time.fixedDeltaTime);
    }

    // Calculate car speed
    IEnumerator CalcSpeed()
    {
        bool isPlaying = true;
        while (isPlaying)
        {
            // Measures the distance moved across one physics step and scales it: 0.12 units over
            // 0.02 s is 6 units per second, stored as 60. isPlaying is never cleared, so the loop
            // keeps running.
            Vector3 prevPos = transform.position;
            yield return new WaitForFixedUpdate();
            // FixedUpdate is called after the body is moved in physics steps, setting transform.position accesses the body position too firstly, so position is already up to date at the time of FixedUpdate call.

            speed = Vector3.Distance(transform.position, prevPos) / Time.fixedDeltaTime * 10f;
        }
    }

    IEnumerator ClearControlsText()
    {
        yield return new WaitForSeconds(5f);
        toDriveControlsText.enabled = false;
        toDriveControlsText.gameObject.SetActive(false);
    }

    // Get player input
    void GetInput()
    {
        // Normal input is read only after Start or EngineStartDelay has set startDelayDone. The
        // throttle axis is read again below regardless, so the engine-start check can still see
        // it.
        if (startDelayDone)
        {
            horizontalInput = Input.GetAxis("Horizontal");
            verticalInput = Input.GetAxis("Vertical");
            inBreaking = Input.GetKey(KeyCode.Space);
        }

        float verticalAxis = Input.GetAxis("Vertical");

        if (engineStartPlay)
        {
            // In the breakdown state, each W press plays the failing start and counts a try, and
            // only the first try starts smoke three seconds later. This branch never starts
            // EngineStartDelay, so startDelayDone stays false and the car cannot be driven.
            if (PlayerPrefs.GetInt("LogsSettled") == 1)
            {
                if (Input.GetKeyDown(KeyCode.W))
                {
                    engineStartAS.clip = engineFailStart;
                    carBody.SetColor("_EmissionColor", Color.black);
                    engineStartAS.Play();

                    if (startTriesAtBreakdown == 0)
                    {
                        StartCoroutine(PlaySmoke());
                    }

                    startTriesAtBreakdown++;
                }

                // Headlights dim while the start clip plays. Once it ends they return to full and
                // the body emission goes back to white.
                if (engineStartAS.isPlaying)
                {
                    light1.intensity = headLightsGetOutIntensity;
                    light2.intensity = headLightsGetOutIntensity;
                }
                else
                {
                    light1.intensity = headLightsMaxIntensity;
                    light2.intensity = headLightsMaxIntensity;
                    carBody.SetColor("_EmissionColor", Color.white);
                }
            }
            else
            {
                // Any forward axis value starts the engine once: engineStartPlay is cleared at
                // once, the lights dim and the emission goes black. EngineStartDelay restores them
                // and turns input back on after one second.
                if (verticalAxis > 0) 
                {
                    engineStartAS.clip = engineStartSound;
                    engineStartAS.Play();
                    light1.intensity = headLightsGetOutIntensity;
                    light2.intensity = headLightsGetOutIntensity;
                    carBody.SetColor("_EmissionColor", Color.black);
                    StartCoroutine(EngineStartDelay());
                    engineStartPlay = false;
                }
            }
        }
    }

    // Handle collision with objects
    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag == "Fence")
        {
            if (!hitCooldown)
            {
                carHitAS.Play();

                hitCooldown = true;
                StartCoroutine(HitCoolDown());

                int rnd = Random.Range(0, 2);
            }
        }
    }

    // Engine start delay coroutine
    IEnumerator EngineStartDelay()
    {
        yield return new WaitForSeconds(1f);
        carBody.SetColor("_EmissionColor", Color.white);
        light1.intensity = headLightsMaxIntensity;
        light2.intensity = headLightsMaxIntensity;
        startDelayDone = true;
    }

    // Play smoke effect coroutine
    IEnumerator PlaySmoke()
    {
        yield return new WaitForSeconds(3f);
        eerieAS.PlayOneShot(eerieSound, 0.5f);
        batterySmoke.Play();
    }

    // Collision cooldown coroutine
    IEnumerator HitCoolDown()
    {
        yield return new WaitForSeconds(3f);
        hitCooldown = false;
    }

    // Turn on breakdown lights
    public void TurnOnBreakdownLights()
    {
        // GetOut reads breakdownLightsCalled and then turns the headlights off when the player
        // gets out.
        breakdownLights.SetActive(true);
        carBody.SetColor("_EmissionColor", Color.white);
        breakdownLightsCalled = true;
    }
}
